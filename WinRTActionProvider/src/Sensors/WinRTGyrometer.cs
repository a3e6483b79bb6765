/*
 * Wraps the system's default gyrometer from Windows.Devices.Sensors. InitDefault obtains the
 * device and fails with SENSOR_INIT_FAILED when there is none. After that, every member checks
 * _sensor: the property methods and Poll throw NotSupportedException without it, while StartEvent
 * and StopEvent return false. Readings arrive either from Poll or through the ReadingChanged
 * subscription. Both pass through GetSensorRecord, which yields X, Y and Z angular velocity in
 * deg/sec. Report interval is the only writable property.
 */
namespace WinRTActionProvider.Sensors
{
    using System;
    using System.Collections.Generic;
    using PelteRex.CommonResources;
    using Windows.Devices.Sensors;
    using System.Threading.Tasks;
    using SensorViewer.Common.Utils;
    using SensorViewer.Common.PropertiesViewModels;
    using SensorViewer.Common.Interfaces;
    using SensorViewer.Common.Enums;
    using WinRTActionProvider.Abstract;

    public class WinRTGyrometer : WinRTSensor
    {
        #region Fields

        private const SensorType SENSOR_TYPE = SensorType.Gyrometer;

        /// <summary>
        /// Null until InitDefault finds a device; protected so derived classes can reach the
        /// device.
        /// </summary>
        protected Gyrometer _sensor;
        
        protected readonly Metadata _metadata;

        protected NewSensorDataReceived _dataReceived;

        #endregion

        #region CTOR

        public WinRTGyrometer() {
            // One instance shared by every record, labelling the three Data values in X, Y, Z
            // order.
            _metadata = new Metadata(SensorType.Gyrometer.ToString(), "X", "Y", "Z")
            {
                DataFieldUnits = new[] { "deg/sec", "deg/sec", "deg/sec" }
            };
        }

        #endregion

        #region Overrides

        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            // Stored before the lookup, so the handler stays set even when initialisation throws.
            _dataReceived = newSensorDataHandler;

            // GetDefault runs on a thread-pool thread. ConfigureAwait(false) lets the null check
            // and throw continue without the caller's context.
            _sensor = await Task.Run(() => Gyrometer.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
                throw new WinRTApiException(WinRTFailureReason.SENSOR_INIT_FAILED, SensorInitFailedError());
        }


        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        /// <summary>
        /// Both entries read live from the device through lambdas: the minimum as a string, and the
        /// current interval as a read/write property.
        /// </summary>
        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            return new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval,
                    () => _sensor.MinimumReportInterval.ToString()),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api,
                    generalSensor),
            };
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
                {
                    return _sensor.ReportInterval;
                }
                default:
                {
                    throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED,
                        PropertyNotExistsErrorMessage(property.ToString()));
                }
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
                    {
                        var val = (uint)value;
                        // A value below the device minimum is rejected. For example, with a
                        // minimum of 16, a request for 10 throws here, and the general catch turns
                        // it into PROPERTY_NOT_SUPPORTED_VALUE_TYPE.
                        if (val < _sensor.MinimumReportInterval)
                        {
                            throw new Exception();
                        }
                        _sensor.ReportInterval = val;
                        break;
                    }
                    default:
                    {
                        throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value));
                    }
                }
            }
            catch (WinRTApiException)
           {
                // Keeps the default case's exception as is rather than nesting it in another one.
                throw;
            }
            catch (Exception exception)
            {
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value), exception);
            }
        }

        #endregion

        protected override SensorRecord Poll(uint timeout)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            GyrometerReading reading = _sensor.GetCurrentReading();
            // A device can return no reading yet; that is reported as READING_NULL rather than
            // building a record from null.
            if (reading == null)
            {
                throw new WinRTApiException(WinRTFailureReason.READING_NULL, GetReadingNullError());
            }
            return GetSensorRecord(reading);
        }

        public override bool StartEvent()
        {
            if (_sensor == null)
            {
                return false;
            }
            // Subscribes the same method that StopEvent removes, so unsubscribing matches this
            // registration.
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

        protected override void Clear()
        {
            _dataReceived = null;
        }

        private void ReadingChanged(object sender, GyrometerReadingChangedEventArgs e)
        {
            // Checking the handler drops readings that arrive after Clear while the subscription
            // still exists.
            if (_dataReceived != null ){
                _dataReceived(GetSensorRecord(e.Reading), null);
            }
        }

        /// <summary>
        /// Virtual so derived sensors can shape records differently from the same reading.
        /// </summary>
        protected virtual SensorRecord GetSensorRecord(GyrometerReading reading)
        {
            return new SensorRecord
            {
                Data = new[]
                {
                    reading.AngularVelocityX, 
                    reading.AngularVelocityY,
                    reading.AngularVelocityZ,
                },
                Metadata = new[] {_metadata },
                Sensor = new GeneralSensor(SensorType,SensorId)
                {
                    Description = SensorType.Gyrometer.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
        }
    }
}
