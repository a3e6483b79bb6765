/*
 * Adapts a Windows gyrometer to the sensor framework. InitDefault binds a device by its Id, after
 * which the property methods read and change that sensor's settings, and GetSensorRecord turns
 * each reading into a record. GetAllProperties, GetProperty and SetProperty throw
 * NotSupportedException until a sensor is bound. Batch settings (ReportLatency and MaxBatchSize)
 * are listed only when the platform's Gyrometer type exposes ReportLatency, and latency is written
 * through reflection. Each record carries the three angular velocities, plus PerformanceCount and
 * any driver-defined properties the reading exposes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PelteRex.CommonResources;
using SensorViewer.Common.Utils;
using Windows.Devices.Enumeration;
using Windows.Graphics.Display;
using WinRTActionProvider.Abstract;
using WinRTActionProvider;
using WinRTActionProvider.Sensors;
using Win10ActionProvider;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using Windows.Devices.Sensors;

namespace ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors
{
    public class Win10Gyrometer : WinRTGyrometer
    {
        /// <summary>
        /// Stores the handler and allows multiple instances before binding. Any exception raised
        /// while waiting on the timed lookup, and a null sensor, both end in the same
        /// SensorInitFailed exception, so the method either returns true or throws.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            SupportMultipleInstance = true;
            try
            {
                _sensor = GetSensorWithTimeout(Gyrometer.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorInitFailed, SensorInitFailedError());
            }
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorInitFailed, SensorInitFailedError());
            }
            return true;
        }

        public bool SupportBatchMode
        {
            // Checked at run time against the platform's Gyrometer type, so the batch properties
            // appear only where the running system supports them.
            get { return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors.Gyrometer", "ReportLatency"); }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            // MinimumReportInterval is formatted with the invariant culture so its digits do not
            // depend on the machine's locale.
            var sensorProperties = new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceID, () => _sensor.DeviceId),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimumReportInterval, () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => _sensor.ReadingTransform.ToString(), api, generalSensor),
            };
            // Base read-only properties, ReportLatency and MaxBatchSize are added only when
            // batching is supported; otherwise just the four entries above are returned.
            if (SupportBatchMode)
            {
                if (SensorReadOnlyProperties != null)
                {
                    sensorProperties.AddRange(SensorReadOnlyProperties);
                }
                sensorProperties.Add(GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => _sensor.ReportLatency, api, generalSensor));
                sensorProperties.Add(GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () => _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture)));
            }
            return sensorProperties;
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            switch (property)
            {
                case ReadWriteSensorProperty.ReadingTransform:
                    // Returned as the enum member name, the same string form that SetProperty
                    // parses back.
                    return _sensor.ReadingTransform.ToString();
                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;
                case ReadWriteSensorProperty.ReportLatency:
                    return _sensor.ReportLatency;
                default:
                    throw new WinRTApiException(WinRTFailureReason.PropertyDoesNotExist, PropertyNotExistsErrorMessage(property.ToString()));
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
                        // Parsing ignores case. A value that is not a string fails the cast, and
                        // an unknown name fails Parse; both are wrapped by the general catch
                        // below.
                        var displayOrientation = (DisplayOrientations)Enum.Parse(typeof(DisplayOrientations), (string)value, true);
                        _sensor.ReadingTransform = displayOrientation;
                        break;
                    case ReadWriteSensorProperty.ReportInterval:
                        // The value must be a boxed uint, so a boxed int or double fails the cast.
                        // Values below the minimum are rejected: with a minimum of 16, a request
                        // of 10 fails.
                        var reportInterval = (uint)value;
                        if (reportInterval < _sensor.MinimumReportInterval)
                        {
                            throw new Exception();
                        }
                        _sensor.ReportInterval = reportInterval;
                        break;
                    case ReadWriteSensorProperty.ReportLatency:

                        //  When targeting platforms earlier than Windows 10 Anniversary Edition (10.0; Build 14393) you can't use ReportLatency but you can dynamically set it using reflection.

                        var reportLatencyPropertySetter = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                        var maxBatchSizePropertyGetter = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);

                        // If either property is missing from the runtime type, the request is
                        // rejected as an invalid value.
                        if (reportLatencyPropertySetter != null && maxBatchSizePropertyGetter != null)
                        {
                            var reportLatency = (uint)value;
                            var maxBatchSize = maxBatchSizePropertyGetter.GetValue(_sensor, null);

                            // Latency is capped at interval times batch size. With an interval of
                            // 20 and MaxBatchSize 50, up to 1000 is accepted and 1001 is rejected.
                            if (reportLatency > _sensor.ReportInterval * (uint)maxBatchSize)
                            {
                                throw new Exception();
                            }

                            reportLatencyPropertySetter.SetValue(_sensor, reportLatency);
                        }
                        else
                        {
                            throw new Exception();
                        }
                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.InvalidPropertyValue, InvalidPropertyValueErrorMessage(property, value));
                }

            }
            catch (WinRTApiException)
            {
                // WinRTApiException passes through unchanged so the default case keeps its own
                // message. Every other failure, including the bare exceptions thrown above,
                // becomes InvalidPropertyValue with the original as inner exception.
                throw;
            }
            catch (Exception exc)
            {
                throw new WinRTApiException(WinRTFailureReason.InvalidPropertyValue, InvalidPropertyValueErrorMessage(property, value), exc);
            }
        }

        protected override SensorRecord GetSensorRecord(GyrometerReading reading)
        {
            // Data holds X, Y and Z in that order. TimeStamp is the driver's timestamp in local
            // time, while SystemTimeStamp is the host clock when the record is built.
            var record = new SensorRecord
            {
                Data = new[] { reading.AngularVelocityX, reading.AngularVelocityY, reading.AngularVelocityZ },
                Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId)
                {
                    Description = SensorType.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };

			// Use reflecion to get value of performance count if it is present.
			// The availablity of PerformanceProperty depends on the driver implementation and may not be available for some drivers.
            var dataString = new List<string>();
            var metadataFields = new List<string>();

            // Field names start with the existing metadata fields and gain the extras below.
            // DataString holds only the extras, so its Nth entry pairs with the field at position
            // base count plus N.
            metadataFields.AddRange(_metadata.DataFields);

            // PerformanceCount is looked up by reflection and recorded only when the property
            // exists and its value is not null.
            PropertyInfo propertyInfo = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Instance | BindingFlags.Public);
            if (propertyInfo != null)
            {
                TimeSpan? propValue = (TimeSpan?)propertyInfo.GetValue(reading, null);
                if (propValue != null)
                {
                    metadataFields.Add("PerformanceCount");
                    dataString.Add(propValue.ToString());
                }
            }

            PropertyInfo customSensorProperties = reading.GetType().GetProperty("Properties");
            if (customSensorProperties != null)
            {
                var custumProperties = (IReadOnlyDictionary<string, object>)customSensorProperties.GetValue(reading, null);
                foreach (var custumeValue in custumProperties)
                {
                    // Each key is replaced by its display name from CustomValueDictionary when one
                    // is listed; otherwise the raw key is kept.
                    metadataFields.Add(CustomeProperty.CustomValueDictionary.ContainsKey(custumeValue.Key) ? CustomeProperty.CustomValueDictionary[custumeValue.Key] : custumeValue.Key);
                    dataString.Add(custumeValue.Value.ToString());
                }
            }
            record.DataString = dataString.ToArray();
            // The Metadata is built with an empty field list and then given the combined names.
            // DataFieldUnits is a null-filled array of the same length, so units stay
            // index-aligned with fields.
            record.Metadata = new[] { new Metadata(SensorType.ToString(), new string[0])
            {
                DataFields = metadataFields.ToArray(),
                DataFieldUnits = new string[metadataFields.Count]
            } };
            return record;
        }
    }
}
