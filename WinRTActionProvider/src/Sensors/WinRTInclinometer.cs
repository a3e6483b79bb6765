/*
 * Wraps the default Windows inclinometer as a WinRTSensor. InitDefault finds the device and stores
 * the data callback, and property access, polling and event subscription then all act on that
 * stored Inclinometer. Every reading goes through GetSensorRecord, whether Poll pulls it or
 * ReadingChanged pushes it, and it becomes pitch, roll and yaw in degrees plus one shared metadata
 * object. Until InitDefault succeeds, the property and polling methods throw NotSupportedException
 * and StartEvent and StopEvent return false. Clear only drops the callback, so later events are
 * ignored while the subscription remains.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Utils;
using Windows.Foundation;
using Windows.Devices.Sensors;
using WinRTActionProvider.Abstract;
using SensorViewer.Common.PropertiesViewModels;

namespace WinRTActionProvider.Sensors
{
    public class WinRTInclinometer : WinRTSensor
    {
        #region Sensor specific variables

        const SensorType SENSOR_TYPE = SensorType.INCLINOMETER;
        protected Inclinometer _sensor;
        /// <summary>
        /// Built once in the constructor and attached to every record, so its three field names and
        /// units must stay in the same order as the Data array built in GetSensorRecord.
        /// </summary>
        private readonly Metadata _metadata;

        /// <summary>
        /// Callback for pushed readings: set by InitDefault, read by ReadingChanged and set to null
        /// by Clear.
        /// </summary>
        protected NewSensorDataReceived _dataReceived;

        #endregion

        public WinRTInclinometer()
        {
            var metadata = new Metadata(SensorType.INCLINOMETER.ToString(), new[] { "PitchDegrees", "RollDegrees", "YawDegrees" });
            metadata.DataFieldUnits = new[] { "degree", "degree", "degree" };
            _metadata = metadata;
        }

        #region WinRTSensor methods
        /// <summary>
        /// The timeout argument is not used here. The callback is stored before the device lookup,
        /// so it stays set even when the lookup fails and the exception is thrown.
        /// </summary>
        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // GetDefault runs on a thread-pool thread through Task.Run, and ConfigureAwait(false)
            // lets the null check continue without returning to the caller's context; a null
            // result means no inclinometer was found.
            _sensor = await Task.Run(() => Inclinometer.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SENSOR_INIT_FAILED, SensorInitFailedError());
            }
        }

        #region Properties

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        /// <summary>
        /// The minimum report interval is offered as read-only text and the report interval as
        /// editable; both are passed as lambdas, so the helpers do the actual device reads.
        /// </summary>
        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
                throw new NotSupportedException();

            var properties = new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval, () => _sensor.MinimumReportInterval.ToString()),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor)
            };

            return properties;
        }

        /// <summary>
        /// ReportInterval is the only readable property; any other value fails with
        /// PROPERTY_NOT_SUPPORTED.
        /// </summary>
        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
                throw new NotSupportedException();

            switch (property)
            {
                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;
                default:
                    //PROPERTY_NOT_SUPPORTED
                    throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED, PropertyNotExistsErrorMessage(property));
            }
        }

        public override void SetProperty(ReadWriteSensorProperty property, object value)
        {
            if (_sensor == null)
                throw new NotSupportedException();

            try
            {
                switch (property)
                {
                    case ReadWriteSensorProperty.ReportInterval:
                        // Unboxing needs exactly a boxed uint, so a boxed int or a null value
                        // throws here and is wrapped by the general catch below.
                        uint newReportInterval = (uint)value;
                        // Values under the device minimum are rejected: with a minimum of 16, a
                        // value of 10 throws, while 16 or more is written to the sensor.
                        if (newReportInterval < _sensor.MinimumReportInterval)
                            throw new Exception(); //to be handled in 2 catch blocks below
                        else
                            _sensor.ReportInterval = newReportInterval;
                        break;
                    default:
                        //PROPERTY_NOT_SUPPORTED_VALUE_TYPE
                        throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value));
                }
            }
            catch (WinRTApiException)
            {
                // Passes WinRTApiException through unchanged, such as the one from the default
                // case, so the general catch does not wrap it a second time.
                throw;
            }
            catch (Exception ex)
            {
                // A bad cast, a value below the minimum, or an error from setting ReportInterval
                // all become PROPERTY_NOT_SUPPORTED_VALUE_TYPE, with the original exception kept
                // as the inner one.
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value), ex);
            }
        }

        #endregion

        #region Getting single sensor reading

        protected override SensorRecord Poll(uint timeout)
        {
            if (_sensor == null)
                throw new NotSupportedException();

            // Takes the latest reading the device holds; a null result is reported as READING_NULL
            // instead of being passed on.
            var reading = _sensor.GetCurrentReading();

            if (reading == null)
                throw new WinRTApiException(WinRTFailureReason.READING_NULL, GetReadingNullError());

            return GetSensorRecord(reading);
        }

        #endregion

        #region Events

        public override bool StartEvent()
        {
            if (_sensor == null)
                return false;

            // Each call adds one more subscription, so two calls without StopEvent deliver every
            // reading twice.
            _sensor.ReadingChanged += ReadingChanged;
            return true;
        }

        public override bool StopEvent()
        {
            if (_sensor == null)
                return false;

            _sensor.ReadingChanged -= ReadingChanged;
            return true;
        }

        #endregion

        /// <summary>
        /// The device and any ReadingChanged subscription stay in place; incoming readings are
        /// simply discarded while the callback is null.
        /// </summary>
        protected override void Clear()
        {
            _dataReceived = null;
        }
        #endregion
        #region Events handling

        /// <summary>
        /// Raised by the device on its own schedule. The null-conditional call covers the time
        /// before InitDefault and after Clear, and the second callback argument is always null.
        /// </summary>
        private void ReadingChanged(Inclinometer sender, InclinometerReadingChangedEventArgs e)
        {
            _dataReceived?.Invoke(GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
        }
        #endregion
        #region Helper methods

        /// <summary>
        /// Shared by Poll and ReadingChanged, and virtual so a subclass can build the record
        /// differently.
        /// </summary>
        protected virtual SensorRecord GetSensorRecord(InclinometerReading reading)
        {
            double pitch = reading.PitchDegrees;
            double roll = reading.RollDegrees;
            double yaw = reading.YawDegrees;

            // TimeStamp is the device's reading time in local time, while SystemTimeStamp is taken
            // when the record is built, so the two differ by the delivery delay.
            return new SensorRecord
            {
                Data = new double[] { pitch, roll, yaw },
                Metadata = new[] { _metadata },
                Sensor = new GeneralSensor(SensorType, SensorId)
                {
                    Description = SensorType.INCLINOMETER.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
        }

        #endregion
    }
} 
