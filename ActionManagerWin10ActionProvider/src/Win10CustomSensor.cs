/*
 * Wraps a Windows custom sensor identified by a device Id. InitDefault with a device binds it and
 * remembers the device name and a short hex id taken from the Id. Readings then arrive either from
 * Poll or, after StartEvent, from ReadingChanged events, and both pass through GetSensorRecord.
 * That method sorts each reading's driver-defined properties into numeric values and text values,
 * and rebuilds one combined name list as _metadata on every reading. The report interval is always
 * exposed as a property; report latency and batch size are exposed only when the platform's
 * CustomSensor exposes ReportLatency.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PelteRex.CommonResources;
using SensorViewer.Common.Utils;
using System.Text.RegularExpressions;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors.Custom;
using Windows.Foundation;
using WinRTActionProvider.Abstract;
using WinRTActionProvider;
using Win10ActionProvider;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using System.Threading.Tasks;
using log4net;

namespace ActionManager.Win10ActionProvider.Sensors
{
    public class Win10CustomSensor:WinRTSensor
    {
        /// <summary>
        /// Null until InitDefault succeeds; the property methods and Poll throw
        /// NotSupportedException while it is null.
        /// </summary>
        private CustomSensor _sensor;
        /// <summary>
        /// Receives records from events. Clear sets it to null, so events arriving afterwards are
        /// dropped.
        /// </summary>
        private NewSensorDataReceived _dataReceived;
        /// <summary>
        /// Replaced on every GetSensorRecord call, so it always describes the latest reading's
        /// fields.
        /// </summary>
        private Metadata _metadata;
        /// <summary>
        /// Hex digits taken from the device Id, or null when the Id did not match the pattern; read
        /// by GetDescriptionProperty.
        /// </summary>
        private string _customSensorId;
        private string _customName;
        private readonly ILog _logger;

        public Win10CustomSensor()
        {
            _logger = LogManager.GetLogger(GetType());
        }

        public override SensorType SensorType
        {
            // Reported as Generic whatever the underlying device is.
            get { return SensorType.Generic; }
        }

        public bool SupportBatchMode
        {
            get { return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors.Custom.CustomSensor", "ReportLatency"); }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            var sensorProperties = new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceID, () => _sensor.DeviceId),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimumReportInterval, () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
            };
            if (SupportBatchMode)
            {
                if (SensorReadOnlyProperties != null)
                {
                    sensorProperties.AddRange(SensorReadOnlyProperties);
                }
                // In batch mode, the sensor's own SensorId is also listed, alongside latency and
                // batch size.
                sensorProperties.Add(GetSafelyReadOnlyProperty(ReadOnlySensorProperty.SensorID, () => SensorId.ToString()));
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
                    case ReadWriteSensorProperty.ReportInterval:
                        var reportInterval = (uint)value;
                        // The value must be a boxed uint and at least MinimumReportInterval;
                        // anything else is wrapped as an invalid value below.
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

                        if (reportLatencyPropertySetter != null && maxBatchSizePropertyGetter!=null)
                        {
                            var reportLatency = (uint)value;
                            var maxBatchSize = maxBatchSizePropertyGetter.GetValue(_sensor, null);

                            // Same cap as the interval: an interval of 10 with MaxBatchSize 100
                            // allows a latency up to 1000.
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
                // Keeps the default case's own failure reason; all other errors below become
                // InvalidPropertyValue carrying the cause.
                throw;
            }
            catch (Exception exc)
            {
                throw new WinRTApiException(WinRTFailureReason.InvalidPropertyValue, InvalidPropertyValueErrorMessage(property, value), exc);
            }
        }

        protected override SensorRecord Poll(uint timeout)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // Reads the latest value synchronously; a null reading is reported as ReadingFailed
            // instead of producing an empty record.
            var reading = _sensor.GetCurrentReading();
            if (reading == null)
            {
                throw new WinRTApiException(WinRTFailureReason.ReadingFailed, GetReadingNullError());
            }
            return GetSensorRecord(reading);
        }

        public override bool StartEvent()
        {
            // Requires a successful InitDefault, since _sensor is dereferenced. Calling this twice
            // subscribes twice, and each reading is then delivered twice until StopEvent is called
            // the same number of times.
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

        public override Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            // This sensor can only be created for a specific device, so the device-less overload
            // always throws.
            throw new NotSupportedException("Use InitDefault(uint timeout, DeviceInformation customSensorDevice, NewSensorDataReceived newSensorDataHandler)");
        }

        /// <summary>
        /// Unlike the gyrometer, failures return false instead of throwing: a timeout is logged at
        /// Info, any other exception at Error, and a null sensor returns false silently.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation customSensorDevice, NewSensorDataReceived newSensorDataHandler)
       {
            _dataReceived = newSensorDataHandler;
            try
            {   
                _sensor = GetSensorWithTimeout(CustomSensor.FromIdAsync(customSensorDevice.Id), timeout).Result;
            }
            catch (TimeoutException e)
            {
                _logger.Info(e.Message, e);
                return false;
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                return false;
            }
            if (_sensor == null)
            {
                return false;
            }
            // Name and id are set only after a successful bind, so a failed init leaves the
            // description empty.
            _customName = customSensorDevice.Name;
            _customSensorId = GetDeviceIDFromGUID(customSensorDevice);
            return true;
        }

        public string GetDescriptionProperty()
        {
            if (_customSensorId == null)
            {
                return "";
            }
            // A single digit gets a leading zero: an Id whose first GUID group is 0000000A trims
            // to A and is shown as 0x0A, while 0000012B becomes 0x12B.
            return (_customSensorId.Length == 1) ? "0x0" + _customSensorId : "0x" + _customSensorId;
        }

        private string GetDeviceIDFromGUID(DeviceInformation customSensorDevice)
        {
            Match match = _deviceIdRegex.Match(customSensorDevice.Id);
            if (match.Success)
            {
                // Leading zeros of the captured group are dropped before the hex prefix is added.
                return match.Groups[1].Value.TrimStart('0');
            }
            return null;
        }

        /// <summary>
        /// Matches Ids that start with two backslashes and contain two # markers followed by a
        /// braced GUID and another backslash segment. For a standard five-part GUID, group 1 is the
        /// part before the first hyphen.
        /// </summary>
        private static readonly Regex _deviceIdRegex = new Regex(@"\\\\.*\\.*#.*#\{(.*)-.*-.*-.*-.*\}\\.*$", RegexOptions.IgnoreCase);
        private void ReadingChanged(CustomSensor sender, CustomSensorReadingChangedEventArgs e)
        {
            if (_dataReceived != null)
            {
                // Event readings are forwarded with a null second argument and the default event
                // type.
                _dataReceived(GetSensorRecord(e.Reading), null, default(SensorEventType));
            }
        }

		// Use reflecion to get value of performance count if it is present.
		// The availablity of PerformanceProperty depends on the driver implementation and may not be available for some drivers.
        private SensorRecord GetSensorRecord(CustomSensorReading reading)
		{
		    // dataString collects names of numeric fields, customParameter names of text fields,
		    // metaDataValue the numeric values and metaDataFields the text values; the two pairs
		    // stay index-aligned.
		    var dataString = new List<string>();
            var customParameter = new List<string>();
            var metaDataValue = new List<double>();
            var metaDataFields = new List<string>();

            // PerformanceCount, when present and not null, is placed on the text side as its
            // TimeSpan string.
            PropertyInfo propertyInfo = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Instance | BindingFlags.Public);
            if (propertyInfo != null)
            {
                TimeSpan? propValue = (TimeSpan?)propertyInfo.GetValue(reading, null);
                if (propValue != null)
                {
                    customParameter.Add("PerformanceCount");
                    metaDataFields.Add(propValue.ToString());
                }
            }
            foreach (var custumeValue in reading.Properties)
            {
                try
                {
                    // Keys listed in CustomValueDictionary get their display name; others keep the
                    // raw key.
                    string fieldName = CustomeProperty.CustomValueDictionary.ContainsKey(custumeValue.Key) ? CustomeProperty.CustomValueDictionary[custumeValue.Key] : custumeValue.Key;

                    var custumValueParsed =0.0;
                    // TryParse uses the current culture. A byte array's ToString is its type name
                    // and never parses, so arrays fall through to the next branch. For example,
                    // {Temp: 21.5, Mode: "auto"} gives Data [21.5] and DataString ["auto"].
                    if (custumeValue.Value != null && double.TryParse(custumeValue.Value.ToString(), out custumValueParsed))
                    {
                        dataString.Add(fieldName);
                        metaDataValue.Add(custumValueParsed);
                    }
                    else if (custumeValue.Value != null && custumeValue.Value is byte[])
                    {
                        // Byte arrays are shown as space-separated floats. A length that is not a
                        // multiple of 4 gives null, which is shown as an empty string.
                        var array = GetFloatArrayFromByteArray((byte[]) custumeValue.Value);
                        customParameter.Add(fieldName);
                        metaDataFields.Add(array == null ? "" : String.Join(" ", array));
                    }
                    else
                    {
                        // A null value reaches this branch, and its ToString throws; the catch
                        // below turns that into an error entry.
                        metaDataFields.Add(custumeValue.Value.ToString());
                        customParameter.Add(fieldName);
                    }
                }
                catch (Exception exc)
                {
                    // The error text takes the place of the field name and "Empty" takes the place
                    // of its value, so names and values stay paired.
                    customParameter.Add(String.Format("Property parse error:{0}", exc.Message)); 
                    metaDataFields.Add("Empty");
                }           
            }

            // Numeric names come first and text names second, matching Data followed by
            // DataString.
            dataString.AddRange(customParameter);
            _metadata = new Metadata(_customName, dataString.ToArray());
            
            var customSensor = new SensorRecord
            {
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime(),
                Data = metaDataValue.ToArray(),
                DataString = metaDataFields.ToArray(),
                Metadata = new[] { _metadata },
                Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId)

                {
                    Description = GetDescriptionProperty(),
                    FriendlyName = FriendlyName
                }
            };
            return customSensor;
        }

        /// <summary>
        /// Converts every four bytes to one float using the machine's byte order, so 8 bytes give 2
        /// floats and an empty array gives an empty result.
        /// </summary>
        private static float[] GetFloatArrayFromByteArray(byte[] byteArray)
        {
            if ((byteArray.Length % 4) != 0)
            {
                return null;
            }

            // The length is exact because the check above guarantees a multiple of four.
            int length = byteArray.Length / 4;
            var Values = new float[length];

            int i = 0, j = 0;

            while (i < byteArray.Length)
            {
                Values[j] = GetFloatFromByteArray(byteArray, i);

                i += 4;
                j++;
            }

            return Values;
        }

        private static float GetFloatFromByteArray(byte[] byteArray, int startIndex)
        {
            return System.BitConverter.ToSingle(byteArray, startIndex);
        }
    }

}
