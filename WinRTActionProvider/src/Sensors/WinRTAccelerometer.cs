/*
 * Wraps the platform's default accelerometer, exposing its report interval as a read-write
 * property and its minimum report interval as read-only. InitDefault must finish first, since
 * GetAllProperties, GetProperty and SetProperty throw NotSupportedException while no sensor is
 * held. SetProperty refuses intervals below the hardware minimum and turns bad values into a
 * WinRTApiException with a failure reason. The sensor and the reading callback reach the base
 * class through the two protected overrides at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using log4net;
using WinRTActionProvider.Abstract;
using Windows.Devices.Sensors;

namespace WinRTActionProvider.Sensors
{
    public class WinRTAccelerometer : WinRTAccelerometerBase
    {
        private const SensorType SENSOR_TYPE = SensorType.Accelerometer;
        protected Accelerometer _sensor;

        private NewSensorDataReceived _dataReceived;

        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            // The handler is stored before the sensor lookup, so it stays set even if
            // initialization then throws.
            _dataReceived = newSensorDataHandler;
            // GetDefault runs on a thread-pool thread, and ConfigureAwait(false) lets the rest of
            // the method resume without the caller's context.
            _sensor = await Task.Run(() => Accelerometer.GetDefault()).ConfigureAwait(false);
            // GetDefault returns null when no accelerometer is present, and that case becomes a
            // SENSOR_INIT_FAILED error.
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SENSOR_INIT_FAILED, SensorInitFailedError());
            }
        }

        public override SensorType SensorType { get { return SENSOR_TYPE; } }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api,
            GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // The getters are passed as lambdas, so the sensor values are read only when the
            // helpers call them. The minimum interval is formatted with the invariant culture so
            // its text does not vary by locale.
            var properties = new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval,
                    () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),

                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval,
                    () => _sensor.ReportInterval, api,generalSensor)
            };

            return properties;
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // Only ReportInterval can be read here, and any other property raises
            // PROPERTY_NOT_SUPPORTED.
            switch (property)
            {
                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;
                default:
                    throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED,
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
                switch (property)
                {
                    case ReadWriteSensorProperty.ReportInterval:
                        // The cast needs a boxed uint, so a boxed int such as 20 throws
                        // InvalidCastException, which the general catch below wraps.
                        uint reportInterval = (uint) value;
                        // For example, if the minimum is 16 ms, a request of 10 is refused and a
                        // request of 16 or more is applied.
                        if (reportInterval < _sensor.MinimumReportInterval)
                        {
                            // This bare exception only routes the refusal into the general catch,
                            // which adds the property and value to the message.
                            throw new Exception();
                        }
                        _sensor.ReportInterval = reportInterval;
                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE,
                            InvalidPropertyValueErrorMessage(property, value));
                }
            }
            catch (WinRTApiException)
            {
                // Errors that are already typed, from the default branch, are rethrown unchanged
                // so they are not wrapped twice.
                throw;
            }
            catch (Exception e)
            {
                // The caught exception is kept as the inner exception, so the cause of a failed
                // cast or a refused interval is not lost.
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE,
                    InvalidPropertyValueErrorMessage(property, value), e);
            }
        }

        protected override Accelerometer AccelerometerSensor { get { return _sensor; } }
        protected override NewSensorDataReceived DataReceived { get { return _dataReceived; }
            set { _dataReceived = value; } }
    }
}
