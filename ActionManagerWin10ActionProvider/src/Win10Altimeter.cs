/*
 * Wraps the Windows altimeter behind the WinRTSensor contract. InitDefault must run first: the
 * property, polling and event members all rely on _sensor, which is only assigned there. Readings
 * arrive either from Poll or, after StartEvent subscribes, from ReadingChanged, and both paths go
 * through GetSensorRecord. GetSensorRecord stores the altitude change as numeric data and uses
 * reflection to add optional fields such as PerformanceCount and the reading's Properties, so it
 * still runs where those members are absent. Report interval and latency can be read and written,
 * and each write is checked against the device's minimum interval or batch capacity.
 */
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Devices.Sensors;
using Win10ActionProvider;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using System.Reflection;

namespace ActionManager.Win10ActionProvider.Sensors
{
    public class Win10Altimeter : WinRTSensor
    {
        /// <summary>
        /// Supplies both the SensorType value and the metadata name written into every record.
        /// </summary>
        private const SensorType SENSOR_TYPE = SensorType.Altimeter;

        /// <summary>
        /// Stays null until InitDefault succeeds, so the property members check it and throw
        /// NotSupportedException until then.
        /// </summary>
        private Altimeter _sensor;

        /// <summary>
        /// Built once in the constructor; only its DataFields are copied into each record, as the
        /// leading field names.
        /// </summary>
        private readonly Metadata _metadata;

        /// <summary>
        /// Assigned by InitDefault and set to null by Clear; ReadingChanged checks it, so readings
        /// that arrive after Clear are dropped.
        /// </summary>
        private NewSensorDataReceived _dataReceived;

        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;

            // we execute the operation use Task to try and avoid exception which would crash down our app when encounter "RPC_E_CHANGED_MODE" error.
            _sensor = await Task.Run(() => Altimeter.GetDefault()).ConfigureAwait(false);

            // GetDefault returns null when the machine has no altimeter, so initialization fails
            // here instead of leaving an unusable sensor.
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.InitFailed, SensorInitFailedError());
            }
        }

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        public bool SupportBatchMode
        {
            // Checks at runtime whether the Windows.Devices.Sensors.Altimeter type (built from the
            // enum name) exposes ReportLatency, which tells whether batching is available.
            get { return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors." + SensorType, "ReportLatency"); }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            var properties = new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.ID, () => _sensor.DeviceId),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval, () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor)
            };

            // The latency and batch-size entries are listed only when batching exists, so
            // platforms without those members are never asked for them.
            if (SupportBatchMode)
            {                
                properties.Add(GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => _sensor.ReportLatency, api, generalSensor));
                properties.Add(GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () => _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture)));
            }

            return properties;
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // Only these two properties can be read; any other value is reported as
            // PropertyNotFound.
            switch (property)
            {
                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;
                case ReadWriteSensorProperty.ReportLatency:
                    return _sensor.ReportLatency;
                default:
                    throw new WinRTApiException(WinRTFailureReason.PropertyNotFound,
                        PropertyNotExistsErrorMessage(property.ToString()));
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
                uint intValue;

                switch (property)
                {
                    case ReadWriteSensorProperty.ReportInterval:
                        // The value must be a boxed uint; any other type throws
                        // InvalidCastException, which the outer catch wraps.
                        intValue = (uint)value;
                        // Rejects intervals below the device minimum. For example, with a minimum
                        // of 16 a value of 10 throws, and the catch reports it as
                        // PropertyValueNotSupported.
                        if (intValue < _sensor.MinimumReportInterval)
                            throw new Exception();
                        _sensor.ReportInterval = intValue;
                        break;
                    case ReadWriteSensorProperty.ReportLatency:
                        // Both members are looked up by reflection, so the write is only tried
                        // when the runtime type actually has them.
                        var setValueMethod = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
                        var getValueMethod = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
                        if (setValueMethod != null && getValueMethod != null)
                        {
                            intValue = (uint)value;
                            var maxBatchSize = getValueMethod.GetValue(_sensor, null);
                            // Latency is capped at interval times batch size. For example, an
                            // interval of 100 and a MaxBatchSize of 50 allow at most 5000.
                            if (intValue > (_sensor.ReportInterval * (uint)maxBatchSize))
                                throw new Exception();
                            setValueMethod.SetValue(_sensor, intValue);
                        }
                        else
                            throw new Exception();
                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.PropertyValueNotSupported, InvalidPropertyValueErrorMessage(property, value));
                }

            }
            catch (WinRTApiException)
            {
                // Rethrown unchanged so errors already raised as WinRTApiException, such as the
                // default case, are not wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                // Casting errors, range checks and platform errors all surface as
                // PropertyValueNotSupported, with the original exception kept as the inner one.
                throw new WinRTApiException(WinRTFailureReason.PropertyValueNotSupported, InvalidPropertyValueErrorMessage(property, value), e);
            }
        }

        protected override SensorRecord Poll(uint timeout)
        {
            // GetCurrentReading may yield null when no reading is available, which is reported as
            // a polling failure.
            var reading = _sensor.GetCurrentReading();

            if (reading == null)
            {
                throw new WinRTApiException(WinRTFailureReason.PollingFailed, GetReadingNullError());
            }

            return GetSensorRecord(reading);
        }

        public override bool StartEvent()
        {
            // The handler forwards each reading to _dataReceived, the callback stored by
            // InitDefault.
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

        private void ReadingChanged(object sender, AltimeterReadingChangedEventArgs e)
        {
            if (_dataReceived != null)
            {
                // No extra payload is passed; the event type marks the record as coming from a
                // reading change.
                _dataReceived(GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
            }
        }

        private SensorRecord GetSensorRecord(AltimeterReading reading)
        {
            // Data holds one value, the altitude change in meters reported by the reading.
            var record = new SensorRecord
            {
                Data = new double[] { reading.AltitudeChangeInMeters },
                Sensor = new GeneralSensor(SensorType, SensorId)
                {
                    Description = SensorType.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };

            var datafields = new List<string>();
            var dataString = new List<string>();

            // "Altitude" comes first and names the Data value, so DataFields ends up with one more
            // entry than DataString has values.
            datafields.AddRange(_metadata.DataFields);

            // PerformanceCount is read by reflection and added only when the member exists and its
            // value is not null.
            var performanceCountProperty = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Instance | BindingFlags.Public);
            if (performanceCountProperty != null)
            {
                var performanceCount = (TimeSpan?)performanceCountProperty.GetValue(reading, null);
                if (performanceCount != null)
                {
                    datafields.Add("PerformanceCount");
                    dataString.Add(performanceCount.Value.ToString());
                }
            }

            var propertyInfo = reading.GetType().GetProperty("Properties");
            if (propertyInfo != null)
            {
                var properties = (IReadOnlyDictionary<string, Object>)propertyInfo.GetValue(reading, null);

                foreach (var key in properties)
                {                   
                    // Keys that have an entry in CustomeProperty.CustomValueDictionary are shown
                    // under the mapped name; other keys are used as they are.
                    datafields.Add(CustomeProperty.CustomValueDictionary.ContainsKey(key.Key) ? CustomeProperty.CustomValueDictionary[key.Key] : key.Key);
                    dataString.Add(key.Value.ToString());
                }
            }

            record.DataString = dataString.ToArray();
            // Each record gets its own metadata, whose units array has one empty slot per field
            // name.
            record.Metadata = new[]
            {
                new Metadata(SENSOR_TYPE.ToString(),new string[]{})
                {
                    DataFields = datafields.ToArray(),
                    DataFieldUnits = new string[datafields.Count]
                }
            };

            return record;
        }

        public Win10Altimeter()
        {
            // Sets the base field name and unit that GetSensorRecord starts each record's field
            // list from.
            _metadata = new Metadata(SENSOR_TYPE.ToString(), new[] { "Altitude" })
            {
                DataFieldUnits = new[] { "meters" }
            };
        }
    }
}
