/*
 * Exposes a Windows absolute orientation sensor as a GeomagneticOrientation sensor and turns its
 * readings into records carrying a quaternion and a rotation matrix. One of the two InitDefault
 * overloads must run first, because it stores the data handler and opens the sensor. Every other
 * member throws NotSupportedException while the sensor is still null. Property reads and writes
 * are mapped onto the sensor's own properties, and any failure is raised as a WinRTApiException
 * with a failure reason. The base class reaches the sensor and handler through the
 * OrientationSensor and DataReceived overrides, and gets each record from GetSensorRecord.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Graphics.Display;
using PelteRex.CommonResources;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Utils;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using WinRTActionProvider.Sensors;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using System.Reflection;
using Win10ActionProvider;

namespace ActionManager.Win10ActionProvider.Sensors
{
    /// <summary>
    /// Wraps a Windows OrientationSensor opened with absolute reading type and turns each reading
    /// into a record carrying metadata, a quaternion and a rotation matrix. Reports itself as
    /// GeomagneticOrientation.
    /// </summary>
    class Win10GeomagneticOrientation : WinRTOrientationBase
    {
        private const SensorType SENSOR_TYPE = SensorType.GeomagneticOrientation;

        /// <summary>
        /// Null until an InitDefault overload succeeds. The null checks in the property methods
        /// rely on this.
        /// </summary>
        protected OrientationSensor _sensor;
        protected NewSensorDataReceived _dataReceived;

        #region implementation of IOrientationSensor

        #region implementation of INewSensor

        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // GetDefault runs on a thread-pool task so the caller is not blocked. A null result
            // means the system has no absolute orientation sensor to return.
            _sensor = await Task.Run(() => OrientationSensor.GetDefault(SensorReadingType.Absolute, SensorOptimizationGoal.PowerEfficiency)).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorInitializationFailed, SensorInitFailedError());
            }
        }

        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // Only this overload, which opens a sensor by device id, marks the instance as one of
            // possibly several.
            this.SupportMultipleInstance = true;
            try
            {
                // Blocking on Result surfaces any failure from FromIdAsync or GetSensorWithTimeout
                // as an exception, and the catch below reports it as an initialization failure.
                _sensor = GetSensorWithTimeout(OrientationSensor.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch(Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorInitializationFailed, SensorInitFailedError());
            }
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorInitializationFailed, SensorInitFailedError());
            }
            return true;
        }

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        public bool SupportBatchMode
        {
            // Checks the API metadata for ReportLatency rather than the sensor instance. The check
            // decides whether batching properties are listed.
            get { return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors.OrientationSensor", "ReportLatency"); }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTActionProvider.Abstract.WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // The readings are passed as lambdas, so the helpers decide when to read each value.
            // ReadingTransform is passed as a string, the same form that GetProperty returns and
            // SetProperty parses.
            var result = new List<PropertyViewModel>
            {
                WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceId,
                    () => _sensor.DeviceId),
                WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.ReadingType,
                    () => _sensor.ReadingType.ToString()),
                WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimumReportInterval,
                    () => _sensor.MinimumReportInterval.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
                WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => _sensor.ReadingTransform.ToString(), api, generalSensor)            
            };

            if (SupportBatchMode)
            {
                // The base class's read-only property list is added only on the batching path.
                if (SensorReadOnlyProperties != null)
                {
                    result.AddRange(SensorReadOnlyProperties);
                }
                result.Add(WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => _sensor.ReportLatency, api, generalSensor));
                result.Add(WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize,
                    () => _sensor.MaxBatchSize.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }

            return result;
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // Only ReadingTransform, ReportInterval and ReportLatency are readable here. Any other
            // property gives PropertyNotExists.
            switch (property)
            {
                case ReadWriteSensorProperty.ReadingTransform:
                    return _sensor.ReadingTransform.ToString();

                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;

                case ReadWriteSensorProperty.ReportLatency:
                    return _sensor.ReportLatency;

                default:
                    throw new WinRTApiException(WinRTFailureReason.PropertyNotExists, PropertyNotExistsErrorMessage(property.ToString()));
            }

        }

        public override void SetProperty(ReadWriteSensorProperty property, object value)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            try
            {
                switch (property)
                {
                    case ReadWriteSensorProperty.ReadingTransform:
                        // Parsing ignores case, so "landscape" gives
                        // DisplayOrientations.Landscape. A name that is not defined throws, and
                        // that becomes PropertyValueNotValid below.
                        var displayOrientation = (DisplayOrientations)Enum.Parse(typeof(DisplayOrientations), (string)value, true);
                        _sensor.ReadingTransform = displayOrientation;
                        break;

                    case ReadWriteSensorProperty.ReportInterval:
                        var interval = (uint)value;
                        // An interval below the sensor's minimum is rejected. For example, with a
                        // minimum of 16, a value of 10 fails. A value that is not a boxed uint
                        // fails at the cast instead.
                        if (interval < _sensor.MinimumReportInterval) throw new Exception();
                        _sensor.ReportInterval = interval;
                        break;

                    case ReadWriteSensorProperty.ReportLatency:
                        // Both ReportLatency and MaxBatchSize are found by reflection. If either
                        // one is missing, the else branch throws, and the error is reported as an
                        // invalid value.
                        var latencyProperty = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                        var maxbatchProperty = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
                        if (latencyProperty != null && maxbatchProperty != null)
                        {
                            var latency = (uint)value;
                            var maxbatch = maxbatchProperty.GetValue(_sensor, null);
                            // Latency may not be longer than one full batch of reports. For
                            // example, ReportInterval 16 and MaxBatchSize 100 allow up to 1600, so
                            // 2000 is rejected.
                            if (latency > _sensor.ReportInterval * (uint)maxbatch) throw new Exception();
                            latencyProperty.SetValue(_sensor, Convert.ToUInt32(latency));
                            break;
                        }
                        else
                        {
                            throw new Exception();
                        }

                    default:
                        throw new WinRTApiException(WinRTFailureReason.PropertyNotExists, PropertyNotExistsErrorMessage(property.ToString()));
                }
            }
            catch (WinRTApiException)
            {
                // Rethrowing as is keeps the PropertyNotExists reason from the default case,
                // instead of rewrapping it as PropertyValueNotValid.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure becomes PropertyValueNotValid and keeps the original
                // exception as the inner exception.
                throw new WinRTApiException(WinRTFailureReason.PropertyValueNotValid, InvalidPropertyValueErrorMessage(property, value), ex);
            }
        }

        #endregion

        /// <summary>
        /// Gives the base class access to the sensor opened by InitDefault.
        /// </summary>
        protected override OrientationSensor OrientationSensor => _sensor;

        protected override NewSensorDataReceived DataReceived
        {
            get { return _dataReceived; }
            set { _dataReceived = value; }
        }

        /// <summary>
        /// Builds one record per reading. Data is left empty, and the optional values go into
        /// DataString with matching names in Metadata.
        /// </summary>
        protected override SensorRecord GetSensorRecord(OrientationSensorReading reading)
        {
            var result = new SensorRecord();
            result.Data = new double[] { };
            result.Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId)
            {
                Description = SensorType.ToString()
            };
            result.TimeStamp = reading.Timestamp.LocalDateTime;
            result.SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime();

            // These two lists are parallel: the name at each index describes the string at the
            // same index.
            var dataFields = new List<string>();
            var dataString = new List<string>();

            #region optional

            //Verify the type of reading has PerformanceCount or Properties will cause issue
            var performanceCountProperty = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Public | BindingFlags.Instance);
            if (performanceCountProperty != null)
            {
                // A null PerformanceCount adds no field, so both lists stay the same length.
                var performanceValue = (TimeSpan?)performanceCountProperty.GetValue(reading, null);
                if (performanceValue != null)
                {
                    dataFields.Add("PerformanceCount");
                    dataString.Add(performanceValue.ToString());
                }
            }
            //Verify the type of reading has PerformanceCount or Properties above will cause issue
            var propertiesInfo = reading.GetType().GetProperty("Properties");
            if (propertiesInfo != null)
            {
                var propertiesValue = (IReadOnlyDictionary<string, object>)propertiesInfo.GetValue(reading, null);
                foreach (var customProperty in propertiesValue)
                {
                    // Custom property keys found in CustomValueDictionary are replaced by their
                    // mapped names. Other keys are kept as they are.
                    dataFields.Add(CustomeProperty.CustomValueDictionary.ContainsKey(customProperty.Key) ? CustomeProperty.CustomValueDictionary[customProperty.Key] : customProperty.Key);
                    dataString.Add(customProperty.Value.ToString());
                }
            }


            result.DataString = dataString.ToArray();

            #endregion

            result.Metadata = new Metadata[]
            {
                new Metadata(SensorType.ToString(), new string[] { })
                {
                    DataFields = dataFields.ToArray(),
                    DataFieldUnits = new string[dataFields.Count],
                }
            };


            // Quaternion components are stored in the order X, Y, Z, W.
            float[] fourValueQuaternion = { reading.Quaternion.X, reading.Quaternion.Y, reading.Quaternion.Z, reading.Quaternion.W };
            // The 3x3 matrix is flattened row by row, from M11 to M33.
            float[] nineValueRotationMatrix = {
                                                  reading.RotationMatrix.M11,
                                                  reading.RotationMatrix.M12,
                                                  reading.RotationMatrix.M13,
                                                  reading.RotationMatrix.M21,
                                                  reading.RotationMatrix.M22,
                                                  reading.RotationMatrix.M23,
                                                  reading.RotationMatrix.M31,
                                                  reading.RotationMatrix.M32,
                                                  reading.RotationMatrix.M33
                                              };

            return new DeviceOrientationSensorRecord(result, fourValueQuaternion, nineValueRotationMatrix);
        }
        #endregion
    }
}
