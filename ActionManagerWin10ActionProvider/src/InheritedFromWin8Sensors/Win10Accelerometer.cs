/*
 * Wraps a Windows accelerometer so sensor-viewer code can read its readings and settings. One of
 * two InitDefault overloads must run first: it stores the data callback and obtains either the
 * system default sensor or a specific device by id. Every property method then requires that
 * sensor and throws NotSupportedException if it is missing. GetAllProperties, GetProperty and
 * SetProperty expose report interval, report latency and reading transform; SetProperty turns all
 * failures into WinRTApiException. GetSensorRecord converts each reading into a SensorRecord that
 * carries the X/Y/Z values plus optional extra named fields.
 */
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using WinRTActionProvider.Sensors;

namespace ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors
{
    public class Win10Accelerometer : WinRTAccelerometerBase
    {
        #region Private Fields

        /// <summary>
        /// Constant returned by the SensorType property and used as the record and metadata
        /// description.
        /// </summary>
        private const SensorType SENSOR_TYPE = SensorType.Accelerometer;

        /// <summary>
        /// Stays null until an InitDefault overload succeeds; the property methods check it before
        /// use.
        /// </summary>
        protected Accelerometer _sensor;
        /// <summary>
        /// Callback stored by either InitDefault overload and exposed through the DataReceived
        /// property.
        /// </summary>
        protected NewSensorDataReceived _dataReceived;

        #endregion

        #region Public methods

        /// <summary>
        /// Default-sensor path: GetDefault runs on a thread-pool task, and ConfigureAwait(false)
        /// lets the rest of the method continue off the caller's context. A null result, meaning no
        /// default accelerometer was found, becomes a FailedCreatingSensor exception. The handler
        /// is stored before the lookup, so it remains set even when initialization throws.
        /// </summary>
        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            _sensor =  await Task.Run(() => Accelerometer.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.FailedCreatingSensor, SensorInitFailedError());
            }
        }

        #region Overriding implicit explicit methods

        /// <summary>
        /// Device-by-id path, which blocks the caller until the sensor is created. It sets
        /// SupportMultipleInstance, which later makes GetAllProperties append
        /// SensorReadOnlyProperties. It returns true only on success and otherwise throws.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;

            // Support multi instances in case of external device
            SupportMultipleInstance = true;

            // Init the sensor
            try
            {
                // .Result blocks on the timed lookup, and any exception it raises (including the
                // AggregateException from .Result) is replaced by the same FailedCreatingSensor
                // error.
                _sensor = GetSensorWithTimeout(Accelerometer.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.FailedCreatingSensor, SensorInitFailedError());
            }
            // A lookup that completes without returning a sensor is treated the same way as a
            // thrown failure.
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.FailedCreatingSensor, SensorInitFailedError());
            }

            return true;
        }

        #endregion // Overriding implicit explicit methods

        public bool SupportBatchMode
        {
            get
            {
                // Checks at run time whether the installed Accelerometer API exposes
                // ReportLatency. It does not touch _sensor, so it can be asked before
                // initialization.
                return global::Win10ActionProvider.WinRTApiInformation.IsPropertyPresent("Windows.Devices.Sensors.Accelerometer", "ReportLatency");
            }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
                throw new NotSupportedException();
            // Each entry gets a lambda instead of a value, so the helper decides when to read the
            // sensor. The two numeric read-only values are formatted with the invariant culture,
            // so they look the same in every locale.
            var sensorProperties = new List<PropertyViewModel>()
            {
                WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceID, () => _sensor.DeviceId),
                WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaxBatchSize, () => _sensor.MaxBatchSize.ToString(CultureInfo.InvariantCulture)),
                WinRTSensor.GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimumReportInterval, () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),

                WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
                WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportLatency, () => _sensor.ReportLatency, api, generalSensor),
                WinRTSensor.GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => _sensor.ReadingTransform.ToString(), api, generalSensor),
            };
            // Extra read-only properties are added only for sensors created through the device-id
            // overload, which is the only place SupportMultipleInstance is set here.
            if (SupportMultipleInstance && SensorReadOnlyProperties != null)
            {
                sensorProperties.AddRange(SensorReadOnlyProperties);
            }
            return sensorProperties;
        }

        /// <summary>
        /// Return types match what SetProperty expects back: ReadingTransform comes back as the
        /// enum name string, while the two intervals come back as raw uint values.
        /// </summary>
        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
                throw new NotSupportedException();
            switch (property)
            {
                case ReadWriteSensorProperty.ReadingTransform:
                    {
                        return _sensor.ReadingTransform.ToString();
                    }
                case ReadWriteSensorProperty.ReportInterval:
                    {
                        return _sensor.ReportInterval;
                    }
                case ReadWriteSensorProperty.ReportLatency:
                    {
                        return _sensor.ReportLatency;
                    }
                default:
                    {
                        throw new WinRTApiException(WinRTFailureReason.PropertyNotExists, PropertyNotExistsErrorMessage(property.ToString()));
                    }
            }
        }

        public override void SetProperty(ReadWriteSensorProperty property, object value)
        {
            if (_sensor == null)
                throw new NotSupportedException();
            // Every failure leaves this method as a WinRTApiException with reason
            // InvalidParameter. Exceptions of that type pass through unchanged, and all other
            // exceptions (a bad cast, a parse error or a range check) are wrapped, keeping the
            // original as the inner exception.
            try
            {
                switch (property)
                {
                    case ReadWriteSensorProperty.ReadingTransform:
                        {
                            // Parsing ignores case, so "landscape" is accepted. A value that is
                            // not a string fails the cast and gets wrapped below.
                            var displayOrientation =
                                (Windows.Graphics.Display.DisplayOrientations)Enum.Parse(typeof(Windows.Graphics.Display.DisplayOrientations), (string)value, true);
                            _sensor.ReadingTransform = displayOrientation;
                            break;
                        }
                    case ReadWriteSensorProperty.ReportInterval:
                        {
                            // The value must be a boxed uint exactly: a boxed int fails to unbox
                            // and is reported as an invalid value.
                            var reportInterval = (uint)value;
                            // For example, with a MinimumReportInterval of 16, a request of 10 is
                            // rejected and 16 is accepted.
                            if (reportInterval < _sensor.MinimumReportInterval)
                            {
                                throw new Exception();
                            }
                            _sensor.ReportInterval = reportInterval;
                            break;
                        }
                    case ReadWriteSensorProperty.ReportLatency:
                        {
                            var reportLatency = (uint)value;
                            // The upper bound depends on the current interval: an interval of 16
                            // with a MaxBatchSize of 100 allows at most 1600. This means the
                            // interval should be set before the latency, and a MaxBatchSize of 0
                            // allows only 0.
                            if (reportLatency > _sensor.ReportInterval*_sensor.MaxBatchSize)
                            {
                                throw new Exception();
                            }
                            _sensor.ReportLatency = reportLatency;
                            break;
                        }
                    default:
                        {
                            throw new WinRTApiException(WinRTFailureReason.InvalidParameter, InvalidPropertyValueErrorMessage(property, value));
                        }
                }
            }
            catch (WinRTApiException)
            {
                // Rethrown as is, so the default-case exception is not wrapped a second time by
                // the general catch.
                throw;
            }
            catch (Exception exception)
            {
                throw new WinRTApiException(WinRTFailureReason.InvalidParameter, InvalidPropertyValueErrorMessage(property, value), exception);
            }
        }

        #endregion // Public methods

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        #region Protected methods

        /// <summary>
        /// Gives the base class access to the sensor; it is null before initialization.
        /// </summary>
        protected override Accelerometer AccelerometerSensor
        {
            get { return _sensor; }
        }

        protected override NewSensorDataReceived DataReceived
        {
            // The setter lets the handler be replaced after initialization without creating the
            // sensor again.
            get { return _dataReceived; }
            set { _dataReceived = value; }
        }

        // The next function is used by specific sensors (AccelerometerSensor) only to get its record
        protected override SensorRecord GetSensorRecord(AccelerometerReading reading)
        {
            // Data holds the acceleration values in X, Y, Z order. TimeStamp is the reading's own
            // time converted to local time, while SystemTimeStamp is the moment this record is
            // built.
            var sensorRecord = new SensorRecord
            {
                Data = new[] {reading.AccelerationX, reading.AccelerationY, reading.AccelerationZ},
                Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId)
                {
                    Description = SensorType.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewer.Common.Utils.SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
            var dataFields = new List<string>();

            // The field names start with the metadata's DataFields, but dataValues gets no entries
            // for them, so DataString holds only the values added below.
            var metadataFields = GetMetadata().DataFields;

            dataFields.AddRange(metadataFields);

            var dataValues = new List<string>();

            // Found by reflection, so the code runs whether or not the reading type has this
            // property. A missing property or a null value adds nothing.
            var performanceCountProperty = reading.GetType().GetProperty("PerformanceCount", BindingFlags.Public | BindingFlags.Instance);
            if (performanceCountProperty != null)
            {
                var performanceCount = (TimeSpan?)performanceCountProperty.GetValue(reading, null);
                if (performanceCount.HasValue)
                {
                    dataFields.Add("PerformanceCount");
                    dataValues.Add(performanceCount.ToString());
                }
            }

            // The same reflection lookup is used for the reading's custom key/value map.
            var keysValuesProperty = reading.GetType().GetProperty("Properties");

            if (keysValuesProperty != null)
            {
                var customDictionary = (IReadOnlyDictionary<String, Object>)keysValuesProperty.GetValue(reading, null);
                foreach (var pair in customDictionary)
                {
                    // Keys found in CustomValueDictionary are replaced by their mapped name; any
                    // other key is used as it is.
                    dataFields.Add(global::Win10ActionProvider.CustomeProperty.CustomValueDictionary.ContainsKey(pair.Key)
                        ? global::Win10ActionProvider.CustomeProperty.CustomValueDictionary[pair.Key]
                        : pair.Key);
                    dataValues.Add(pair.Value.ToString());
                }
            }

            sensorRecord.DataString = dataValues.ToArray();
            sensorRecord.Metadata = new[]
            {
                new Metadata(SensorType.ToString(), new string[] {})
                {
                    // DataFieldUnits is an array of nulls with the same length as dataFields, so
                    // each field has a slot even though no units are set.
                    DataFields = dataFields.ToArray(), DataFieldUnits = new string[dataFields.Count]
                }
            };
            return sensorRecord;
        }

        #endregion // Protected methods
    }
}
