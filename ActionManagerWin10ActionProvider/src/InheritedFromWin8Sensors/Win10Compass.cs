/*
 * Wraps a Windows compass opened by device id. It exposes the compass settings as property view
 * models and turns each reading into a SensorRecord. InitDefault must run first, because it stores
 * the data handler and the sensor in inherited fields. GetAllProperties, GetProperty and
 * SetProperty all throw NotSupportedException while that sensor is null. GetSensorRecord puts the
 * two headings in Data and adds string entries for accuracy, an optional performance count and any
 * extra reading properties, naming them from the metadata the constructor builds.
 */
using System;
using System.Collections.Generic;
using SensorViewer.Common.Enums;
using Windows.Devices.Sensors;
using PelteRex.CommonResources;
using WinRTActionProvider.Sensors;
using WinRTActionProvider;
using System.Reflection;
using SensorViewer.Common.Utils;
using Windows.Devices.Enumeration;
using WinRTActionProvider.Abstract;
using log4net;
using SensorViewer.Common.PropertiesViewModels;
using Windows.Graphics.Display;
using System.Globalization;
using Win10ActionProvider;

namespace ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors
{
    /// <summary>
    /// Compass wrapper that adds the display-orientation ReadingTransform to the settings it
    /// inherits, and builds records holding both headings plus accuracy.
    /// </summary>
    public class Win10Compass : WinRTCompass
    {
        #region Constants
        /// <summary>
        /// Used both as the SensorType value and, through ToString, as the name in metadata and
        /// record descriptions.
        /// </summary>
        private const SensorType SENSOR_TYPE = SensorType.Compass;
        #endregion

        #region Properties

        /// <summary>
        /// Built once in the constructor; GetSensorRecord copies only its DataFields into each
        /// record, so the names here set the leading field order of every record.
        /// </summary>
        private readonly Metadata _metadata;
        #endregion

        #region Methods

        /// <summary>
        /// Same id-based open as the barometer: blocks until the lookup or the timeout ends, and
        /// turns any failure into SensorNotSupported.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            // The handler is stored before the open attempt, so it stays set even when opening
            // fails and the method throws.
            _dataReceived = newSensorDataHandler;
            SupportMultipleInstance = true;
            try
            {
                // Result blocks the caller; a faulted lookup surfaces here as an
                // AggregateException, which the catch-all below turns into SensorNotSupported.
                _sensor = GetSensorWithTimeout( Compass.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorNotSupported, SensorInitFailedError());
            }
            // A lookup that completes without a sensor is reported the same way as one that
            // throws.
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
            // SensorType.ToString() yields "Compass", so this asks at run time whether
            // Windows.Devices.Sensors.Compass has a ReportLatency property on the running
            // platform.
            get { return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors." + SensorType, "ReportLatency"); }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            // These four entries are always present; the batch entries below are appended only
            // when the platform supports ReportLatency.
            List<PropertyViewModel> answer =
                new List<PropertyViewModel>
                {
                    GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceName, () => _sensor.DeviceId),
                    GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval, () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                    GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
                    GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => _sensor.ReadingTransform.ToString(), api, generalSensor),
                };
            if (SupportBatchMode)
            {
                // The inherited read-only list is added only in batch mode and only when it is
                // non-null.
                if (SensorReadOnlyProperties != null)
                    answer.AddRange(SensorReadOnlyProperties);
                answer.Add(GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => _sensor.ReportLatency, api, generalSensor));
                answer.Add(GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () => _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture)));

            }
            return answer;
        }
        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            switch (property)
            {

                // Returned as a string so it matches the string form SetProperty parses.
                case ReadWriteSensorProperty.ReadingTransform:
                    return _sensor.ReadingTransform.ToString();
                case ReadWriteSensorProperty.ReportInterval:
                    // Returned as the raw uint, the same type SetProperty unboxes its value to.
                    return _sensor.ReportInterval;
                case ReadWriteSensorProperty.ReportLatency:
                    return  _sensor.ReportLatency;
                default:
                    // Unknown properties fail as PropertyNotExists here, while SetProperty reports
                    // them as PropertyValueNotAccepted.
                    throw new WinRTApiException(WinRTFailureReason.PropertyNotExists,PropertyNotExistsErrorMessage(property.ToString()));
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
                        // The name is parsed without regard to case. An unknown name, or a value
                        // that is not a string, throws and is reported as
                        // PropertyValueNotAccepted.
                        DisplayOrientations trasform =(DisplayOrientations) Enum.Parse(typeof(DisplayOrientations), (string)value,true);
                        _sensor.ReadingTransform = trasform;
                        break;
                    case ReadWriteSensorProperty.ReportInterval:
                        // The value must be a boxed uint; a boxed int such as 100 fails this cast
                        // and is reported as PropertyValueNotAccepted.
                        uint val = (uint)value;
                        // An interval below the sensor minimum is rejected, e.g. minimum 16 with
                        // value 10 throws, while 16 itself is accepted.
                        if (val < _sensor.MinimumReportInterval)
                        {
                            // A plain Exception is enough because the catch below wraps it with
                            // the property name and value.
                            throw new Exception();
                        }

                        _sensor.ReportInterval = val;
                        break;
                    case ReadWriteSensorProperty.ReportLatency:
                        // Both members are looked up by reflection, and if either is missing on
                        // the sensor type the value is rejected rather than written.
                        PropertyInfo setter = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                        PropertyInfo getter = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
                        if (setter != null && getter != null)
                        {
                            val = (uint)value;
                            var max = getter.GetValue(_sensor, null);
                            // Same rule as the barometer: latency must not exceed interval times
                            // MaxBatchSize, e.g. 50 ms × 20 = 1000 ms.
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
                        // This WinRTApiException passes through the first catch unchanged.
                        throw new WinRTApiException(WinRTFailureReason.PropertyValueNotAccepted, InvalidPropertyValueErrorMessage(property, value));

                }
            }
            catch (WinRTApiException)
            {
                // Exceptions already in WinRTApiException form are rethrown as they are, so they
                // are not wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                // Cast failures, parse errors, the range checks above and errors from the sensor
                // setters all end up here as PropertyValueNotAccepted, with the original exception
                // kept as the inner one.
                throw new WinRTApiException(WinRTFailureReason.PropertyValueNotAccepted, InvalidPropertyValueErrorMessage(property, value), ex);
            }
        }

        protected override SensorRecord GetSensorRecord(CompassReading reading)
        {
            // HeadingAccuracy is a MagnetometerAccuracy enum, so its ToString below stores the
            // member name rather than a number.
            var accu = reading.HeadingAccuracy;
            var magneticHeading = reading.HeadingMagneticNorth;
            // A missing true-north heading is recorded as 0, so a real 0° reading and an absent
            // one cannot be told apart in Data.
            double trueHeading = reading.HeadingTrueNorth ?? 0;
            // Data holds two doubles, magnetic then true heading; TimeStamp is the reading time in
            // local time, while SystemTimeStamp is taken when the record is built.
            SensorRecord rec = new SensorRecord
            {
                Data = new[] {
                                magneticHeading,
                                trueHeading
                             },
                Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId)
                {
                    Description = SENSOR_TYPE.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };

            // Names and string values grow in step from the performance count onward, so each
            // added name pairs with the value added beside it.
            List<string> Props = new List<string>();
            List<string> stringData = new List<string>();

            Props.AddRange(_metadata.DataFields);

            // Accuracy is the first string entry, while the field names begin with the two
            // headings. So the string entries are offset from the names by two positions.
            stringData.Add(accu.ToString());



            // PerformanceCount is found by reflection, so readings without it still work; the
            // entry is added only when the property exists and its value is non-null.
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
            // Each key of the Properties dictionary is shown under its mapped name from
            // CustomValueDictionary when one exists, otherwise under the raw key, with the value
            // stored through ToString.
            PropertyInfo properties = reading.GetType().GetProperty("Properties");
            if (properties != null)
            {
                var value = (IReadOnlyDictionary<string, object>)properties.GetValue(reading, null);
                foreach (var pair in value)
                {

                    Props.Add(CustomeProperty.CustomValueDictionary.ContainsKey(pair.Key) ? CustomeProperty.CustomValueDictionary[pair.Key] : pair.Key);
                    stringData.Add(pair.Value.ToString());
                }
            }

            rec.DataString = stringData.ToArray();
            // Each record gets fresh metadata holding the names gathered above, with a units array
            // of matching length.
            rec.Metadata = new[]
            {
                new Metadata(SENSOR_TYPE.ToString(), new string[0])
                {
                   // All units come out null here; the degree units set in the constructor are not
                   // copied into the record.
                   DataFields = Props.ToArray(),
                   DataFieldUnits = new string[Props.Count]
                }
            };
            return rec;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Fixed field order: magnetic heading, true heading, then accuracy. Data carries the first
        /// two of these.
        /// </summary>
        public Win10Compass()
        {
            _metadata = new Metadata(SENSOR_TYPE.ToString(), "HeadingMagneticNorth", "HeadingTrueNorth", "HeadingAccuracy")
            {
                DataFieldUnits = new[] { "degree", "degree", "degree" }
            };
        }
        #endregion
    }
}
