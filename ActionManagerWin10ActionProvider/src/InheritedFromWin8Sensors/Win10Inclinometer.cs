/*
 * Wraps a Windows Runtime inclinometer for the sensor viewer. InitDefault binds `_sensor` to the
 * device found by id and stores the data callback. GetAllProperties, GetProperty and SetProperty
 * expose and change the sensor's settings, turning failures into WinRTApiException.
 * GetSensorRecord converts each reading into a SensorRecord holding numeric angles and a parallel
 * list of named string fields. `_sensor` stays null until InitDefault succeeds, and until then
 * every property method throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using WinRTActionProvider.Sensors;
using CustomeProperty = Win10ActionProvider.CustomeProperty;
using WinRTApiInformation = Win10ActionProvider.WinRTApiInformation;

namespace ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors
{
    public class Win10Inclinometer : WinRTInclinometer
    {
        #region Fields

        /// <summary>
        /// Supplies the description and metadata name on every record this class builds.
        /// </summary>
        private const SensorType SENSOR_TYPE = SensorType.Inclinometer;

        /// <summary>
        /// Set once in the constructor; its four DataFields names head the field-name list of every
        /// record from GetSensorRecord.
        /// </summary>
        private readonly Metadata _metadata;

        #endregion


        #region Public Method


        #region Init and changed Methods

        /// <summary>
        /// Blocks on `.Result` until the base helper yields the sensor or the timeout ends. Any
        /// exception and any null result are both reported as SensorUnsupport, so the method
        /// returns true or throws and never returns false.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            // Stored before the lookup so later event start/stop in SetProperty can tell whether a
            // consumer is registered.
            _dataReceived = newSensorDataHandler;
            SupportMultipleInstance = true;
            try
            {
                _sensor = base.GetSensorWithTimeout(Windows.Devices.Sensors.Inclinometer.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception e)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorUnsupport, SensorInitFailedError());
            }
            if (_sensor == null)
                throw new WinRTApiException(WinRTFailureReason.SensorUnsupport, SensorInitFailedError());
            return true;
        }

        /// <summary>
        /// Checks at run time whether the platform type named "Windows.Devices.Sensors." plus
        /// SensorType has a ReportLatency property; GetAllProperties adds batch-related entries
        /// only when this is true.
        /// </summary>
        public bool SupportBatchMode
        {
            get
            {
                return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors." + SensorType, "ReportLatency");
            }
        }
        #endregion

        #region Analogical Get & Set Method

        /// <summary>
        /// Values are passed as lambdas so the GetSafely helpers read them themselves. The four
        /// base entries are always present. With batch support, SensorReadOnlyProperties (if not
        /// null), ReportLatency and MaxBatchSize are appended.
        /// </summary>
        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
                throw new NotSupportedException();
            List<PropertyViewModel> properties = new List<PropertyViewModel>
                {
                    WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceId, () => _sensor.DeviceId),
                    WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval, () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                    WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
                    WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => _sensor.ReadingTransform.ToString(), api, generalSensor)
                };

            if (SupportBatchMode)
            {
                if (SensorReadOnlyProperties != null)
                    properties.AddRange(SensorReadOnlyProperties);
                properties.Add(WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => _sensor.ReportLatency, api, generalSensor));
                properties.Add(WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () => _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture)));
            }

            return properties;
        }

        /// <summary>
        /// Enum-valued settings come back as their names, so they match the strings SetProperty
        /// parses; intervals come back as raw values. Any other property is reported as
        /// InvalidProperty.
        /// </summary>
        public override object GetProperty(ReadWriteSensorProperty property)
        {

            if (_sensor == null)
                throw new NotSupportedException();
            switch (property)
                {
                    case ReadWriteSensorProperty.ReadingTransform:
                        return _sensor.ReadingTransform.ToString();
                    case ReadWriteSensorProperty.ReportInterval:
                        return _sensor.ReportInterval;
                    case ReadWriteSensorProperty.ReadingType:
                        return _sensor.ReadingType.ToString();
                    case ReadWriteSensorProperty.ReportLatency:
                        return _sensor.ReportLatency;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.InvalidProperty, PropertyNotExistsErrorMessage(property.ToString()));
                }
        }

        /// <summary>
        /// ReadingTransform and ReadingType expect a string parsed case-insensitively; the interval
        /// properties expect a boxed uint. A bad cast, failed parse or failed range check raises a
        /// plain exception, which the outer catch rewraps as InvalidValue with the cause attached,
        /// while WinRTApiExceptions pass through unchanged.
        /// </summary>
        public override void SetProperty(ReadWriteSensorProperty property, object value)
        {
            if (_sensor == null)
                throw new NotSupportedException();

            try
            {
                switch (property)
                {
                    case ReadWriteSensorProperty.ReadingTransform:
                        var displayOrientation = (Windows.Graphics.Display.DisplayOrientations)Enum.Parse(typeof(Windows.Graphics.Display.DisplayOrientations), (string)value, true);
                        _sensor.ReadingTransform = displayOrientation;
                        break;
                    case ReadWriteSensorProperty.ReportInterval:
                        var interval = (uint)value;
                        // The bare exception becomes InvalidValue through the outer catch.
                        // Example: with MinimumReportInterval 16, a value of 10 is rejected and 16
                        // is stored.
                        if (interval < _sensor.MinimumReportInterval)
                            throw new Exception();
                        _sensor.ReportInterval = interval;
                        break;
                    case ReadWriteSensorProperty.ReadingType:
                        var readingType = (SensorReadingType)Enum.Parse(typeof(SensorReadingType), (string)value, true);
                        // Asking for the current reading type returns early, so the sensor is
                        // neither replaced nor its events restarted.
                        if (readingType == _sensor.ReadingType)
                            return;
                        Windows.Devices.Sensors.Inclinometer newInclinometer = null;
                        // Events are stopped only when a callback is registered. Both paths below
                        // restart them: on the old sensor after a failure, or on the new one after
                        // the swap.
                        if (_dataReceived != null)
                            StopEvent();
                        try
                        {
                            // The replacement is the platform's default inclinometer of the
                            // requested kind, not one chosen by the original device id. Any other
                            // reading type leaves `newInclinometer` null and ends in the failure
                            // path.
                            if (readingType == SensorReadingType.Absolute)
                                newInclinometer = Windows.Devices.Sensors.Inclinometer.GetDefault();
                            else if (readingType == SensorReadingType.Relative)
                                newInclinometer = Windows.Devices.Sensors.Inclinometer.GetDefaultForRelativeReadings();
                        }
                        catch
                        {
                            newInclinometer = null;
                        }
                        // If no instance could be made the old sensor stays in _sensor and its
                        // events are restarted.
                        if (newInclinometer == null && _dataReceived != null)
                            StartEvent();
                        if (newInclinometer == null)
                            throw new WinRTApiException(WinRTFailureReason.SensorUnsupport, string.Format("{0} property change failed for sensor {1}. Cannot create new sensor instance for {2}.",
                                                                                                          property, SensorType, readingType));
                        // Swapping before StartEvent makes the restarted events attach to the new
                        // instance.
                        _sensor = newInclinometer;
                        if (_dataReceived != null)
                            StartEvent();

                        break;
                    case ReadWriteSensorProperty.ReportLatency:
                        // ReportLatency and MaxBatchSize are found by reflection, and both must
                        // exist or the value is rejected. Latency may not exceed ReportInterval ×
                        // MaxBatchSize. Example: interval 20 and batch size 50 give a limit of
                        // 1000, so 1200 is rejected.
                        var latencyProerty = _sensor.GetType().GetProperty("ReportLatency", BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
                        var maxBatchSizeProerty = _sensor.GetType().GetProperty("MaxBatchSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
                        if (latencyProerty != null && maxBatchSizeProerty != null)
                        {
                            var reportLatency = (uint)value;
                            var maxBatchSize = maxBatchSizeProerty.GetValue(_sensor, null);
                            if (reportLatency > _sensor.ReportInterval * (uint)maxBatchSize)
                                throw new Exception();
                            latencyProerty.SetValue(_sensor, reportLatency);
                        }
                        else
                            throw new Exception();

                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.InvalidProperty, PropertyNotExistsErrorMessage(property.ToString()));
                }
            }
            catch (WinRTApiException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new WinRTApiException(WinRTFailureReason.InvalidValue, InvalidPropertyValueErrorMessage(property, value), e);
            }

        }
        #endregion

        #region Events Method

        /// <summary>
        /// Data holds pitch, roll and yaw in that order. DataString starts with YawAccuracy, then
        /// PerformanceCount when present, then each custom property value. The name list starts
        /// with the four `_metadata` names, and each optional value found adds one more name.
        /// </summary>
        protected override SensorRecord GetSensorRecord(InclinometerReading reading)
        {
            var pitch = reading.PitchDegrees;
            var roll = reading.RollDegrees;
            var yawAccuracy = reading.YawAccuracy;
            var yaw = reading.YawDegrees;

            var sensorReading = new SensorRecord();

            sensorReading.Data = new[]
                                     {
                                         pitch,
                                         roll,
                                         yaw
                                     };

            sensorReading.Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId) { Description = SENSOR_TYPE.ToString() };
            sensorReading.TimeStamp = reading.Timestamp.LocalDateTime;
            sensorReading.SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime();

            var properties = new List<string>();
            var propertiesValues = new List<string>();

            properties.AddRange(_metadata.DataFields);
            propertiesValues.Add(yawAccuracy.ToString());

            // Added only when the reading type has a public PerformanceCount property and its
            // value is not null.
            var timestampProperty = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Public | BindingFlags.Instance);
            if (timestampProperty != null)
            {
                var performanceCount = (TimeSpan?)timestampProperty.GetValue(reading, null);
                if (performanceCount != null)
                {
                    properties.Add("PerformanceCount");
                    propertiesValues.Add(performanceCount.Value.ToString());
                }
            }

            // Each key in the reading's Properties dictionary is shown under its mapped name from
            // CustomValueDictionary when one exists, otherwise under the raw key, and its value is
            // added as a string.
            var customProperty = reading.GetType().GetProperty("Properties");
            if (customProperty != null)
            {
                var customPropertyValues = (IReadOnlyDictionary<string, Object>)customProperty.GetValue(reading, null);
                foreach (var sp in customPropertyValues)
                {
                    properties.Add(CustomeProperty.CustomValueDictionary.ContainsKey(sp.Key) ? CustomeProperty.CustomValueDictionary[sp.Key] : sp.Key);
                    propertiesValues.Add(sp.Value.ToString());
                }
            }

            sensorReading.DataString = propertiesValues.ToArray();

            // Built per record from the collected names, because the optional fields vary by
            // reading. The units array has the same length as the names, with every entry null.
            sensorReading.Metadata = new[] { new Metadata(SENSOR_TYPE.ToString(),
                                                         new string[] { }) { DataFields = properties.ToArray(), DataFieldUnits = new string[properties.Count] }
                                   };
            return sensorReading;
        }
        #endregion


        #endregion

        #region Constructor
        public Win10Inclinometer()
            : base()
        {
            _metadata = new Metadata(SENSOR_TYPE.ToString(), new[] { "PitchDegrees", "RollDegrees", "YawDegrees", "YawAccuracy" })
            {
                // Units line up by index with the field names; YawAccuracy has no unit.
                DataFieldUnits = new[] { "degree", "degree", "degree", "" }
            };
        }
        #endregion
    }
}
