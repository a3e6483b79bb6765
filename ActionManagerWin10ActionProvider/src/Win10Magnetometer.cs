/*
 * Wraps a Windows Runtime magnetometer so the sensor framework can open it, list and change its
 * settings, poll it and receive pushed readings. One of the two InitDefault overloads stores the
 * data callback and the sensor object, and the property, polling and event members then check that
 * sensor and refuse to work without it. Both Poll and the ReadingChanged handler turn a
 * MagnetometerReading into a SensorRecord through GetSensorRecord. That method joins field names
 * from the metadata built in the constructor with extra values for accuracy, performance count and
 * custom properties. The batch-mode members ReportLatency and MaxBatchSize are reached only after
 * a presence check or through reflection.
 */
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using Windows.Foundation;
using Windows.Graphics.Display;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using SensorViewer.Common.Utils;
using Win10ActionProvider;

namespace ActionManager.Win10ActionProvider.Sensors
{
    public class Win10Magnetometer : WinRTSensor
    {
        private const SensorType SENSOR_TYPE = SensorType.Magnetometer;

        /// <summary>
        /// Null until an InitDefault overload succeeds; GetAllProperties, GetProperty, SetProperty
        /// and Poll throw NotSupportedException while it is null, and StartEvent and StopEvent
        /// return false.
        /// </summary>
        private Magnetometer _sensor;
        /// <summary>
        /// Built once in the constructor; its DataFields start the field-name list of every record
        /// that GetSensorRecord produces.
        /// </summary>
        private readonly Metadata _metadata;
        /// <summary>
        /// Callback for pushed readings; Clear sets it to null, and ReadingChanged then stops
        /// forwarding.
        /// </summary>
        private NewSensorDataReceived _dataReceived;

        /// <summary>
        /// Ignores the timeout and runs GetDefault on the thread pool; ConfigureAwait(false) lets
        /// the rest of the method run off the caller's context. A machine with no default
        /// magnetometer ends in a WinRTApiException, not a null sensor.
        /// </summary>
        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;

            _sensor = await Task.Run(() => Magnetometer.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.GeneralNullObject, SensorInitFailedError());
            }
        }

        /// <summary>
        /// Opens one specific device by id and blocks on Result until GetSensorWithTimeout
        /// finishes. Any exception from that wait is replaced by a WinRTApiException without the
        /// original attached. Success returns true, and every failure throws rather than returning
        /// false.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice,NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // Support multiple instances
            SupportMultipleInstance = true;
            try
            {
                _sensor = GetSensorWithTimeout(Magnetometer.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.GeneralNullObject, SensorInitFailedError());
            }
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.GeneralNullObject, SensorInitFailedError());
            }

            return true;
           
        }

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        /// <summary>
        /// True when the running platform's sensor API exposes Magnetometer.ReportLatency, which
        /// this class treats as batch support.
        /// </summary>
        public bool SupportBatchMode
        {
            get
            {
                return WinRTApiInformation.IsPropertyPresent(
                    "Windows.Devices.Sensors.Magnetometer",
                    "ReportLatency");
            }
        }

        /// <summary>
        /// Always returns the device id, minimum interval, report interval and reading transform.
        /// The base class's SensorReadOnlyProperties, ReportLatency and MaxBatchSize are appended
        /// only when batching is supported.
        /// </summary>
        public override IEnumerable<PropertyViewModel> GetAllProperties(
            WinRTSensorDataProvider api,
            GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            List<PropertyViewModel> properties = new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceId, () => _sensor.DeviceId),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimumReportInterval, () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
                                
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => _sensor.ReadingTransform.ToString(), api, generalSensor)
            };

            if (SupportBatchMode)
            {
                if (SensorReadOnlyProperties != null)
                    properties.AddRange(SensorReadOnlyProperties);
              

                properties.Add(GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () =>
                    _sensor.ReportLatency,
                    api,
                    generalSensor));
                properties.Add(GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () =>
                    _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture)));
            }
            
            return properties;
        }

        /// <summary>
        /// ReadingTransform comes back as the enum's name, the same form SetProperty parses.
        /// ReportInterval and ReportLatency come back as raw values. Any other property is reported
        /// as PropertyNotExists.
        /// </summary>
        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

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
                        // Parsing ignores case, so "landscape" becomes
                        // DisplayOrientations.Landscape; a value that is not a string fails the
                        // cast and is wrapped as InvalidPropertyValue below.
                        DisplayOrientations orientation = (DisplayOrientations)Enum.Parse(typeof(DisplayOrientations), (string)value, true);
                        _sensor.ReadingTransform = orientation;
                        break;
                    case ReadWriteSensorProperty.ReportInterval:
                        // Unboxing needs a boxed uint exactly. With a minimum interval of 16 ms, a
                        // request of 10 is rejected and 16 is accepted.
                        uint report = (uint)value;
                        if (report < _sensor.MinimumReportInterval)
                        {
                            throw new Exception();
                        }
                        _sensor.ReportInterval = report;
                        break;
                    // Both batch properties are looked up by reflection at call time; if either is
                    // missing the value is rejected as invalid.
                    case ReadWriteSensorProperty.ReportLatency:
                        // Magnetometer.ReportLatency
                        PropertyInfo reportLatencyPropertyInfo = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Instance
                                                                                                                | BindingFlags.Public
                                                                                                                | BindingFlags.SetProperty);
                        // Magnetometer.MaxBatchSize
                        PropertyInfo maxBatchSizePropertyInfo = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Instance
                                                                                                                | BindingFlags.Public
                                                                                                                | BindingFlags.GetProperty);
                        if (reportLatencyPropertyInfo != null && maxBatchSizePropertyInfo != null)  // It supports batch mode
                        {
                            uint reportLatency = (uint)value;
                            //the value range limitation: ReportLatency should be between 0ms and ReportInterval*MaxBatchSize.
                            //ReportInterval will not be changed abruptly. ReportInterval>=MinimumReportInterval. So it is not necessary to add any additional check.
                            var maxBatchSize = maxBatchSizePropertyInfo.GetValue(_sensor, null);
                            // The upper bound is ReportInterval times MaxBatchSize: with an
                            // interval of 20 ms and a batch size of 50, 1000 is accepted and 1001
                            // is rejected.
                            if (reportLatency > _sensor.ReportInterval * (uint)maxBatchSize)
                            {
                                throw new Exception();
                            }
                            reportLatencyPropertyInfo.SetValue(_sensor, reportLatency);
                        }
                        else
                        {
                            throw new Exception();
                        }
                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.InvalidPropertyValue, InvalidPropertyValueErrorMessage(
                            property, value));
                }
            }
            catch (WinRTApiException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new WinRTApiException(WinRTFailureReason.InvalidPropertyValue, InvalidPropertyValueErrorMessage(
                    property, value), e);
            }
        }

        /// <summary>
        /// The timeout is not used; the reading is taken synchronously, and a null reading is
        /// reported as NullReading.
        /// </summary>
        protected override SensorRecord Poll(uint timeout)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            MagnetometerReading reading = _sensor.GetCurrentReading();
            if (reading == null)
            {
                throw new WinRTApiException(WinRTFailureReason.NullReading, GetReadingNullError());
            }
            return GetSensorRecord(reading);
        }

        public override bool StartEvent()
        {
            if (_sensor == null)
            {
                return false;
            }
            // Readings then arrive through ReadingChanged; StopEvent removes the same handler.
            _sensor.ReadingChanged += ReadingChanged;
            return true;
        }

        public override bool StopEvent()
        {
            if (_sensor == null)
            {
                return false;
            }

            _sensor.ReadingChanged -= ReadingChanged;
            return true;
        }

        /// <summary>
        /// Only the callback is dropped; an event subscription stays in place, but ReadingChanged
        /// then skips forwarding.
        /// </summary>
        protected override void Clear()
        {
            _dataReceived = null;
        }

        #region private

        // The event handler for each sensor to handle new reading
        private void ReadingChanged(object sender, MagnetometerReadingChangedEventArgs e)
        {
            if (_dataReceived != null)
            {
                // Pushed readings are tagged ReadingChanged and pass null as the second argument.
                _dataReceived(GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
            }
        }

        // Forms SensorRecord from reading 
        // Applicable for Poll and Reading_Changed
        private SensorRecord GetSensorRecord(MagnetometerReading reading)
        {
            // Accuracy is not numeric, so it goes into DataString instead of Data.
            MagnetometerAccuracy accuracy = reading.DirectionalAccuracy;
            double magX = reading.MagneticFieldX;
            double magY = reading.MagneticFieldY;
            double magZ = reading.MagneticFieldZ;

            // Data holds X, Y and Z in the order of the first three metadata field names; a new
            // GeneralSensor is built for each record.
            SensorRecord record = new SensorRecord
            {
                Data = new[] { magX, magY, magZ },
                Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId) { Description = SensorType.Magnetometer.ToString() },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime(),
            };

            // Field names line up with values as follows: the first three name the Data entries,
            // and each later name matches the DataString entry at the same position. For example,
            // "DirectionalAccuracy" matches the accuracy string, then "PerformanceCount", then
            // each custom property.
            List<string> dataFields = new List<string>();
            List<string> dataStrings = new List<string>();
            dataFields.AddRange(_metadata.DataFields);
            dataStrings.Add(accuracy.ToString());

            // PerformanceCount is read by reflection and added only when the property exists and
            // holds a value.
            PropertyInfo propertyInfo = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Instance | BindingFlags.Public);
            if (propertyInfo != null)
            {
                TimeSpan? performanceCount = (TimeSpan?)propertyInfo.GetValue(reading, null);
                if (performanceCount != null)
                {
                    dataFields.Add("PerformanceCount");
                    dataStrings.Add(performanceCount.Value.ToString());
                }
            }

            PropertyInfo propertyInfoProperties = reading.GetType().GetProperty("Properties");
            if (propertyInfoProperties != null)
            {
                var customPropertyDictionary = (IReadOnlyDictionary<string, object>)propertyInfoProperties.GetValue(reading, null);
                foreach (KeyValuePair<string, object> col in customPropertyDictionary)
                {
                    // A custom key that appears in CustomValueDictionary is shown under its mapped
                    // name; any other key is shown as it is.
                    dataFields.Add(CustomeProperty.CustomValueDictionary.ContainsKey(col.Key) ? CustomeProperty.CustomValueDictionary[col.Key] : col.Key);
                    dataStrings.Add(col.Value.ToString());
                }
            }
            record.DataString = dataStrings.ToArray();
            // The per-record metadata gets a units array of the same length as the field list,
            // with every entry left null.
            record.Metadata = new[]
            {new Metadata(SensorType.Magnetometer.ToString(), new string[] { })
            {DataFields = dataFields.ToArray(), DataFieldUnits = new string[dataFields.Count]}
            };

            return record;

        }
        #endregion

        public Win10Magnetometer()
        {
            // The four field names are shared by every record, and the record's own field list is
            // built from them.
            Metadata sensorMetadata = new Metadata(SensorType.Magnetometer.ToString(), new[] {
                "MagneticFieldX", "MagneticFieldY", "MagneticFieldZ", "DirectionalAccuracy"
            });

            // There are three units, one per field component; DirectionalAccuracy has no unit.
            sensorMetadata.DataFieldUnits = new[] { "microTesla", "microTesla", "microTesla" };
            _metadata = sensorMetadata;
        }
    }
}
