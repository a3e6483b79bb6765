/*
 * Wraps a Windows OrientationSensor as a viewer sensor, and maps property reads and writes and
 * each reading onto the application's property and record types. One of the two InitDefault
 * overloads must run first: it stores the data handler and creates _sensor, and every other member
 * throws NotSupportedException while _sensor is null. SetProperty checks values against limits
 * reported by the live sensor and turns each failure into a WinRTApiException. Changing the
 * reading type replaces the sensor instance and moves the event handlers across. GetSensorRecord
 * turns each reading into a record with quaternion, rotation matrix and any extra named values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using SensorViewer.Common;
using PelteRex.CommonResources;
using WinRTActionProvider.Abstract;
using WinRTActionProvider;
using WinRTActionProvider.Sensors;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using Windows.Graphics.Display;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using Win10ActionProvider;
using SensorViewer.Common.Utils;

namespace ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors
{
    public class Win10OrientationSensor : WinRTOrientationBase
    {
        private const SensorType SENSOR_TYPE = SensorType.OrientationSensor;

        /// <summary>
        /// Current sensor instance, exposed to the base class through the OrientationSensor
        /// override; it is swapped out when the reading type changes.
        /// </summary>
        protected OrientationSensor _sensor;
        /// <summary>
        /// Stored here rather than in the base class so that SetProperty can tell whether events
        /// are running before it swaps sensors.
        /// </summary>
        private NewSensorDataReceived _dataReceived;

        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // GetDefault returns the absolute-reading sensor; a null result means no such sensor
            // is present and becomes a SensorInitializeError.
            _sensor = (await Task.Run(() => OrientationSensor.GetDefault()).ConfigureAwait(false));
            if (null == _sensor) { throw new WinRTApiException(WinRTFailureReason.SensorInitializeError, SensorInitFailedError()); }
        }

        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // Only the device-specific overload sets this flag, since several devices of the same
            // type can each get their own instance.
            SupportMultipleInstance = true;
            try
            {
                // Blocks on the task result; any exception raised while waiting, including a
                // timeout from the helper, is replaced by the SensorInitializeError below.
                _sensor = GetSensorWithTimeout<OrientationSensor>(OrientationSensor.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorInitializeError, SensorInitFailedError());
            }
            if (_sensor == null) { throw new WinRTApiException(WinRTFailureReason.SensorInitializeError, SensorInitFailedError()); }
            return true;
        }

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        /// <summary>
        /// Probes the platform metadata for ReportLatency at run time; the answer decides whether
        /// GetAllProperties adds the batching properties.
        /// </summary>
        public bool SupportBatchMode
        {
            get
            {
                return WinRTApiInformation
                     .IsPropertyPresent("Windows.Devices.Sensors.OrientationSensor", "ReportLatency");
            }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (null == _sensor)
            {
                throw new NotSupportedException();
            }

            var properties = new List<PropertyViewModel>()
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceId, () => { return _sensor.DeviceId; }),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.SensorType, () => { return _sensor.ReadingType.ToString(); }),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimumReportInterval, () => { return _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture); }),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => { return _sensor.ReportInterval; }, api, generalSensor),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => { return _sensor.ReadingTransform.ToString(); }, api, generalSensor)
            };
            if (this.SupportBatchMode)
            {
                // The inherited read-only property list may be null, so it is added only when
                // present.
                if (SensorReadOnlyProperties != null)
                {
                    properties.AddRange(SensorReadOnlyProperties);
                }

                // ReportLatency and MaxBatchSize are read directly here, which is only reached
                // once SupportBatchMode has confirmed that the property exists.
                properties.Add(GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => { return _sensor.ReportLatency; }, api, generalSensor));
                properties.Add(GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () => { return _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture); }));
            }
            return properties;
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (null == _sensor)
            {
                throw new NotSupportedException();
            }
            // ReportInterval and ReportLatency come back as raw uint values and the two enums as
            // names, which matches the value types SetProperty expects.
            switch (property)
            {
                case ReadWriteSensorProperty.ReadingTransform:
                    return _sensor.ReadingTransform.ToString();

                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;
                case ReadWriteSensorProperty.SensorType:
                    return _sensor.ReadingType.ToString();
                case ReadWriteSensorProperty.ReportLatency:
                    return _sensor.ReportLatency;

                default:
                    throw new WinRTApiException(WinRTFailureReason.PropertyNotExists, PropertyNotExistsErrorMessage(property.ToString()));
            }
        }

        public override void SetProperty(ReadWriteSensorProperty property, object value)
        {
            if (null == _sensor)
            {
                throw new NotSupportedException();
            }
            try
            {
                switch (property)
                {
                    case ReadWriteSensorProperty.ReadingTransform:
                        {
                            // Parsing ignores case, so "landscape" becomes
                            // DisplayOrientations.Landscape; a name that does not match throws,
                            // and the exception is wrapped as PropertyChangeFailed.
                            var transform = (DisplayOrientations)Enum.Parse(typeof(DisplayOrientations), (string)value, true);
                            _sensor.ReadingTransform = transform;
                        }
                        break;
                    case ReadWriteSensorProperty.ReportInterval:
                        {
                            // Unboxing needs a boxed uint; a boxed int throws
                            // InvalidCastException, which is reported as an invalid value.
                            uint interval = (uint)value;
                            // With MinimumReportInterval 16, a value of 10 is rejected and 16 or
                            // more is applied.
                            if (interval < _sensor.MinimumReportInterval)
                            {
                                throw new Exception();
                            }
                            _sensor.ReportInterval = interval;
                        }
                        break;
                    case ReadWriteSensorProperty.SensorType:
                        {
                            var sensorType = (SensorReadingType)Enum.Parse(typeof(SensorReadingType), (string)value, true);
                            // When the requested type is already active, the method returns
                            // without touching events or the instance.
                            if (sensorType == _sensor.ReadingType)
                            {
                                return;
                            }

                            // Absolute and relative readings come from separate sensor instances,
                            // so changing the reading type replaces _sensor instead of setting a
                            // property on it. Handlers are taken off the old instance first and
                            // put on the new one afterwards. If creation fails, _sensor keeps the
                            // old instance and its events are restarted.
                            OrientationSensor newSensor = null;
                            // Events are stopped only when a handler is registered, so a sensor
                            // that was never subscribed is not started by the swap.
                            if (null != _dataReceived)
                            {
                                StopEvent();
                            }
                            try
                            {
                                // A parsed value other than Absolute or Relative leaves newSensor
                                // null and takes the failure path below.
                                if (sensorType == SensorReadingType.Absolute)
                                {
                                    newSensor = OrientationSensor.GetDefault();
                                }
                                else if (sensorType == SensorReadingType.Relative)
                                {
                                    newSensor = OrientationSensor.GetDefaultForRelativeReadings();
                                }
                            }
                            catch
                            {
                                newSensor = null;
                            }

                            if (null == newSensor)
                            {
                                // The old sensor is still in _sensor here, so restarting events
                                // puts the previous subscription back before the error is thrown.
                                if (null != _dataReceived)
                                {
                                    StartEvent();
                                }
                                throw new WinRTApiException(WinRTFailureReason.SensorInitializeError, String.Format("{0} property change failed for sensor {1}. Cannot create new sensor instance for {2}.", property, this.SensorType, sensorType));
                            }
                            // _sensor is replaced only after the new instance is known to be
                            // non-null, and events are restarted against it.
                            _sensor = newSensor;
                            if (null != _dataReceived)
                            {
                                StartEvent();
                            }
                        }
                        break;
                    case ReadWriteSensorProperty.ReportLatency:
                        {
                            // Reflection lets this code run on platforms where ReportLatency is
                            // absent; if either property is missing, the generic exception below
                            // becomes PropertyChangeFailed.
                            var reportLatencyProperty = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.Instance);
                            var maxBatchSizeProp = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
                            if (reportLatencyProperty != null && maxBatchSizeProp != null)
                            {
                                var latency = (uint)value;
                                var maxBatchSize = maxBatchSizeProp.GetValue(_sensor, null);
                                // The latency limit is ReportInterval times MaxBatchSize: with
                                // interval 16 and batch size 100, 1600 is accepted and 2000 is
                                // rejected.
                                if (latency > _sensor.ReportInterval * (uint)maxBatchSize)
                                {
                                    throw new Exception();
                                }
                                reportLatencyProperty.SetValue(_sensor, latency);
                            }
                            else
                            {
                                throw new Exception();
                            }
                        }

                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.PropertyNotExists, PropertyNotExistsErrorMessage(property.ToString()));
                }
            }
            catch (WinRTApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure, such as a bad cast, a failed parse or a limit check, is
                // reported as PropertyChangeFailed, with the original exception kept as the inner
                // one.
                throw new WinRTApiException(WinRTFailureReason.PropertyChangeFailed, InvalidPropertyValueErrorMessage(property, value), ex);
            }
        }

        protected override OrientationSensor OrientationSensor
        {
            get { return _sensor; }
        }

        protected override NewSensorDataReceived DataReceived
        {
            get
            {
                return _dataReceived;
            }
            set
            {
                _dataReceived = value;
            }
        }

        /// <summary>
        /// Builds one record per reading: named extra values go into DataString, with matching
        /// names in the metadata, and the orientation itself goes into the derived record type.
        /// </summary>
        protected override SensorRecord GetSensorRecord(OrientationSensorReading reading)
        {
            var newResult = new SensorRecord
            {
                Sensor = new GeneralSensor(this.SensorType, SensorId, PersistentUniqueId)
                {
                    Description = SensorType.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime(),
                Data = new double[0]
            };
            // These two lists are kept in step, so index i of DataString always pairs with index i
            // of DataFields.
            var tmpFields = new List<string>();
            var tmpValues = new List<string>();

            //Type OrientationSensorReading.PerformanceCount is defined in Windows SDK version 10.0.17630.0
            var perfCountProperty = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Public | BindingFlags.Instance);
            // Looked up by reflection so that readings without this property still produce a
            // record, just without a PerformanceCount field.
            if (perfCountProperty != null)
            {
                // Read as a nullable TimeSpan; a null value adds neither a field name nor a value.
                var performanceCount = (System.TimeSpan?)perfCountProperty.GetValue(reading, null);
                if (performanceCount != null)
                {
                    tmpFields.Add("PerformanceCount");
                    tmpValues.Add(performanceCount.ToString());
                }
            }
            //Incase sensor firework changes the null checking on reading.Properties
            var collectedProperties = reading.GetType().GetProperty("Properties");
            if (collectedProperties != null)
            {
                var properties = (IReadOnlyDictionary<String, Object>)collectedProperties.GetValue(reading, null);

                foreach (var p in properties)
                {
                    // When CustomeProperty.CustomValueDictionary has an entry for the key, that
                    // entry is used as the field name; otherwise the raw key is used.
                    tmpFields.Add(CustomeProperty.CustomValueDictionary.ContainsKey(p.Key) ? CustomeProperty.CustomValueDictionary[p.Key] : p.Key);
                    tmpValues.Add(p.Value.ToString());
                }
            }
            newResult.DataString = tmpValues.ToArray();
            newResult.Metadata = new Metadata[]
            {
                new Metadata(this.SensorType.ToString(), new string[0])

                {
                    // DataFieldUnits has one null slot for each field, so its length always
                    // matches DataFields even though no units are known.
                    DataFields = tmpFields.ToArray(),
                    DataFieldUnits = new string[tmpFields.Count],
                }
            };

            // Quaternion components are stored in X, Y, Z, W order, not with W first.
            float[] quaternion = new float[] { reading.Quaternion.X, reading.Quaternion.Y, reading.Quaternion.Z, reading.Quaternion.W };
            // The 3x3 rotation matrix is flattened row by row: M11, M12, M13, then the second and
            // third rows.
            float[] rotationMatrix = new float[] { reading.RotationMatrix.M11, reading.RotationMatrix.M12, reading.RotationMatrix.M13, reading.RotationMatrix.M21, reading.RotationMatrix.M22, reading.RotationMatrix.M23, reading.RotationMatrix.M31, reading.RotationMatrix.M32, reading.RotationMatrix.M33 };
            return new DeviceOrientationSensorRecord(newResult, quaternion, rotationMatrix);
        }
    }
}
