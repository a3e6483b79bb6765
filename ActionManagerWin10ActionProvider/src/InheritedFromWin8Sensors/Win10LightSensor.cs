/*
 * Wraps a Windows Runtime light sensor for the sensor viewer, in the same pattern as the
 * inclinometer. InitDefault binds `_sensor` by device id and stores the callback. The property
 * methods handle only ReportInterval and ReportLatency, and GetSensorRecord turns each reading
 * into a SensorRecord holding illuminance plus a named list of string fields. Until InitDefault
 * succeeds, the property methods throw NotSupportedException.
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
    public class Win10LightSensor : WinRTLightSensor
    {
        #region Init and changed Methods

        /// <summary>
        /// Waits on `.Result` until the sensor is found or the timeout ends. Any exception and any
        /// null result are reported as SensorUnsupport, so the method returns true or throws.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            SupportMultipleInstance = true;
            try
            {
                _sensor = base.GetSensorWithTimeout(Windows.Devices.Sensors.LightSensor.FromIdAsync(sensorDevice.Id), timeout).Result;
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
        /// Probes the fixed type name "Windows.Devices.Sensors.LightSensor" for ReportLatency. This
        /// decides whether GetAllProperties adds the batch entries.
        /// </summary>
        public bool SupportBatchMode
        {
            get
            {
                return WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors.LightSensor", "ReportLatency");
            }
        }
        #endregion

        #region Analogical Get & Set Method

        /// <summary>
        /// The three base entries are always listed. With batch support, SensorReadOnlyProperties
        /// (if not null), ReportLatency and MaxBatchSize are appended, each read through a lambda.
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
        /// Only the two interval settings are readable; any other property is reported as
        /// InvalidProperty.
        /// </summary>
        public override object GetProperty(ReadWriteSensorProperty property)
        {

            if (_sensor == null)
                throw new NotSupportedException();
            switch (property)
                {
                    case ReadWriteSensorProperty.ReportInterval:
                        return _sensor.ReportInterval;
                    case ReadWriteSensorProperty.ReportLatency:
                        return _sensor.ReportLatency;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.InvalidProperty, PropertyNotExistsErrorMessage(property.ToString()));
                }
        }

        /// <summary>
        /// The value must be a boxed uint. Unlike GetProperty, an unsupported property here is
        /// reported as InvalidValue. Plain exceptions from casts or range checks are rewrapped as
        /// InvalidValue with the cause, while WinRTApiExceptions pass through.
        /// </summary>
        public override void SetProperty(ReadWriteSensorProperty property, object value)
        {
            if (_sensor == null)
                throw new NotSupportedException();

            try
            {
                switch (property)
                {
                    case ReadWriteSensorProperty.ReportInterval:
                        var interval = (uint)value;
                        // Example: with MinimumReportInterval 16, a value of 10 is rejected
                        // through the outer catch.
                        if (interval < _sensor.MinimumReportInterval)
                            throw new Exception();
                        _sensor.ReportInterval = interval;
                        break;
                    case ReadWriteSensorProperty.ReportLatency:
                        // Both properties are located by reflection, and a missing one rejects the
                        // value. Latency is capped at ReportInterval × MaxBatchSize; for example,
                        // interval 100 and batch size 10 allow at most 1000.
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
                        throw new WinRTApiException(WinRTFailureReason.InvalidValue, InvalidPropertyValueErrorMessage(property, value));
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
        /// Data holds the single lux value. DataString holds only the optional fields:
        /// PerformanceCount when present, then the custom properties. The name list starts with
        /// `_metadata.DataFields`.
        /// </summary>
        protected override SensorRecord GetSensorRecord(LightSensorReading reading)
        {
            var illuminance = reading.IlluminanceInLux;

            var sensorReading = new SensorRecord();

            sensorReading.Data = new double[] { illuminance };

            sensorReading.Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId) { Description = SensorType.ToString() };
            sensorReading.TimeStamp = reading.Timestamp.LocalDateTime;
            sensorReading.SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime();

            var properties = new List<string>();
            var propertiesValues = new List<string>();

            properties.AddRange(_metadata.DataFields);
            
            // Added only when the reading exposes a public PerformanceCount whose value is not
            // null.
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

            // Custom keys are shown under their CustomValueDictionary mapping when one exists,
            // otherwise under the raw key.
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

            // Metadata is rebuilt for each record from the collected names, with a units array of
            // the same length whose entries are all null.
            sensorReading.Metadata = new[] { new Metadata(SensorType.ToString(),
                                                         new string[] { }) { DataFields = properties.ToArray(), DataFieldUnits = new string[properties.Count] }
                                   };
            return sensorReading;
        }
        #endregion
    }
}
