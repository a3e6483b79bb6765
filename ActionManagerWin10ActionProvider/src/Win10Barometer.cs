/*
 * Wraps the Windows barometer as one of the provider's sensors, so it can be opened, polled or
 * listened to, and its readings turned into generic sensor records. One of the two InitDefault
 * overloads must run first to fill _sensor; every public member except StartEvent and StopEvent
 * throws NotSupportedException until then, and Poll, StartEvent and StopEvent dereference _sensor
 * directly. Readings from Poll and from the ReadingChanged event both go through GetSensorRecord,
 * which builds the record's field list. Report interval and latency are read and written through
 * GetProperty and SetProperty, which check each new value against the device's limits.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SensorViewer.Common.Enums;
using Windows.Devices.Sensors;
using PelteRex.CommonResources;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using System.Reflection;
using SensorViewer.Common.Utils;
using Windows.Devices.Enumeration;
using log4net;
using SensorViewer.Common.PropertiesViewModels;
using System.Globalization;
using Win10ActionProvider;

namespace ActionManager.Win10ActionProvider.Sensors
{
    public class Win10Barometer : WinRTSensor
    {
        #region Constants
        private const SensorType SENSOR_TYPE = SensorType.Barometer;
        #endregion

        #region Properties

        /// <summary>
        /// Set only by InitDefault; null means the sensor is not open yet.
        /// </summary>
        private Barometer _sensor;

        /// <summary>
        /// Built once in the constructor; its DataFields start every record's field list.
        /// </summary>
        private readonly Metadata _metadata;
        #endregion

        #region Methods
        /// <summary>
        /// Callback for event readings; Clear sets it to null, which stops delivery even while the
        /// event subscription stays.
        /// </summary>
        private NewSensorDataReceived _dataReceived;

        public async override Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
           _dataReceived = newSensorDataHandler;
            // Task.Run keeps GetDefault off the caller's thread, and ConfigureAwait(false) lets
            // the rest of the method run on any thread; a null result means no default barometer
            // exists.
            _sensor = await Task.Run(() => Barometer.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorNotSupported,SensorInitFailedError());
            }

        }

        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // Only this per-device path sets the flag; the default-device overload leaves it
            // unchanged.
            SupportMultipleInstance = true;
            try
            {
                // Result blocks until GetSensorWithTimeout finishes; any failure, including one
                // wrapped in an AggregateException, becomes SensorNotSupported below.
                _sensor = GetSensorWithTimeout(Barometer.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorNotSupported, SensorInitFailedError());
            }
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorNotSupported, SensorInitFailedError());
            }
            return true;
        }

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        public bool SupportBatchMode
        {
            // Checked again on every access; the type name comes from the enum's text, giving
            // "Windows.Devices.Sensors.Barometer".
            get { return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors." + SensorType, "ReportLatency"); }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            // The three base properties are always listed; the batch properties below are added
            // only when the platform has ReportLatency. MinReportInterval is formatted with the
            // invariant culture, so its text does not change with the locale.
            List<PropertyViewModel> answer =
                new List<PropertyViewModel>
                {
                    GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceName, () => _sensor.DeviceId),
                    GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval, () =>_sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                    GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),

                };
            if (SupportBatchMode)
            {
                if (SensorReadOnlyProperties != null)
                    answer.AddRange(SensorReadOnlyProperties);
                answer.Add(GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => _sensor.ReportLatency, api, generalSensor));
                answer.Add(GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () => _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture)));

            }
            return answer;
        }


        /// <summary>
        /// Only ReportInterval and ReportLatency can be read; any other value gives
        /// PropertyNotExists.
        /// </summary>
        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            switch (property)
            {
                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;
                case ReadWriteSensorProperty.ReportLatency:
                    return _sensor.ReportLatency;
                default:
                    throw new WinRTApiException(WinRTFailureReason.PropertyNotExists,PropertyNotExistsErrorMessage(property.ToString()));
            }
        }

        /// <summary>
        /// value must be a boxed uint; any other type throws InvalidCastException, which is caught
        /// and rethrown as PropertyValueNotAccepted.
        /// </summary>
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
                    case ReadWriteSensorProperty.ReportInterval:
                        uint val = (uint)value;
                        // Intervals below the device minimum are rejected; with a minimum of 16, a
                        // value of 10 fails.
                        if (val < _sensor.MinimumReportInterval)
                        {
                            throw new Exception();
                        }

                        _sensor.ReportInterval = (uint)value;
                        break;
                    case ReadWriteSensorProperty.ReportLatency:
                        // Reflection finds ReportLatency and MaxBatchSize at run time; if either
                        // is missing, the value is rejected.
                        PropertyInfo setter = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                        PropertyInfo getter = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
                        if (setter != null && getter != null)
                        {
                            val = (uint)value;
                            var max = getter.GetValue(_sensor, null);
                            // Latency may not exceed interval times batch size; with an interval
                            // of 100 and a MaxBatchSize of 10, 1000 is accepted and 1500 is
                            // rejected.
                            if (val > _sensor.ReportInterval * (uint)max)
                            {
                                throw new Exception();
                            }
                            setter.SetValue(_sensor, val);
                        }
                        else
                        {
                            throw new Exception();
                        }

                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.PropertyValueNotAccepted,InvalidPropertyValueErrorMessage(property, value));

                }
            }
            catch (WinRTApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new WinRTApiException(WinRTFailureReason.PropertyValueNotAccepted, InvalidPropertyValueErrorMessage(property, value), ex);
            }
        }

        protected override SensorRecord Poll(uint timeout)
        {
            // Returns the latest reading at once; a null reading becomes ReadingNotAvailable
            // instead of an empty record.
            BarometerReading reading = _sensor.GetCurrentReading();
            if (reading == null)
            {

                throw new WinRTApiException(WinRTFailureReason.ReadingNotAvailable, GetReadingNullError());
            }
            else
            {
                return GetSensorRecord(reading);
            }
        }

        public override bool StartEvent()
        {
            // Each call adds ReadingChanged as a handler; StopEvent removes one.
            _sensor.ReadingChanged += ReadingChanged;
            return true;
        }

        public override bool StopEvent()
        {
            _sensor.ReadingChanged -= ReadingChanged;
            return true;
        }

        protected override void Clear()
        {
            _dataReceived = null;
        }

        #endregion
        #region Utils


        private void ReadingChanged(object sender, BarometerReadingChangedEventArgs e)
        {
            // Readings that arrive after Clear are dropped by this null check; the second argument
            // is always null.
            if (_dataReceived != null)
                _dataReceived(GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
        }

        /// <summary>
        /// Data holds only the pressure value, while DataString holds only the extras found by
        /// reflection. The field names are the metadata fields, then PerformanceCount if present,
        /// then each Properties key. A reading with a PerformanceCount and one property "X" gives
        /// the fields StationPressure, PerformanceCount, X and two DataString entries.
        /// </summary>
        private SensorRecord GetSensorRecord(BarometerReading reading)
        {
            SensorRecord rec = new SensorRecord
            {
                Data = new[] {
                                reading.StationPressureInHectopascals
                             },
                Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId)
                {
                    Description = SENSOR_TYPE.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };

            List<string> Props = new List<string>();
            List<string> stringData = new List<string>();

            Props.AddRange(_metadata.DataFields);

            // The reading's PerformanceCount property is looked up by reflection, because the
            // platform may not have it; a null value adds neither a field nor a string.
            PropertyInfo timeproperty = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Public | BindingFlags.Instance);
            if (timeproperty != null)
            {
                var value = (TimeSpan?)timeproperty.GetValue(reading, null);
                if (value != null)
                {
                    Props.Add("PerformanceCount");
                    stringData.Add(value.ToString());
                }
            }
            PropertyInfo properties = reading.GetType().GetProperty("Properties");
            if (properties != null)
            {
                // Each entry adds one field name and the text of its value, in the dictionary's
                // enumeration order.
                var value = (IReadOnlyDictionary<string, object>)properties.GetValue(reading, null);
                foreach (var pair in value)
                {

                    // Keys that have an entry in CustomValueDictionary are renamed; other keys are
                    // kept as they are.
                    Props.Add(CustomeProperty.CustomValueDictionary.ContainsKey(pair.Key) ? CustomeProperty.CustomValueDictionary[pair.Key] : pair.Key);
                    stringData.Add(pair.Value.ToString());
                }
            }

            rec.DataString = stringData.ToArray();
            rec.Metadata = new[]
            {
                new Metadata(SENSOR_TYPE.ToString(), new string[0])
                {
                   // The units array has one entry per field, and all entries are null, so the
                   // hectopascal unit in _metadata is not copied.
                   DataFields = Props.ToArray(),
                   DataFieldUnits = new string[Props.Count]
                }
            };
            return rec;
        }

        #endregion

        #region Constructors
        public Win10Barometer()
        {
            // Names the barometer's one numeric field, StationPressure, measured in hectopascals.
            _metadata = new Metadata(SENSOR_TYPE.ToString(), "StationPressure")
            {
                DataFieldUnits = new[] { "hectopascal" }
            };
        }
        #endregion
    }
}
