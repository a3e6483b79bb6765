/*
 * Wraps the Windows Runtime OrientationSensor for the sensor viewer. InitDefault fetches the
 * default device sensor and keeps the callback for new readings, and the protected
 * OrientationSensor and DataReceived overrides hand both to WinRTOrientationBase. The property
 * members read and write sensor settings chosen by enum value. InitDefault must succeed first,
 * because every property member throws NotSupportedException while _sensor is null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using WinRTActionProvider.Abstract;
using Windows.Devices.Sensors;

namespace WinRTActionProvider.Sensors
{
    public class WinRTOrientationSensor : WinRTOrientationBase
    {
        #region SENSOR

        private const SensorType SENSOR_TYPE = SensorType.OrientationSensor;
        protected OrientationSensor _sensor;
        protected NewSensorDataReceived _dataReceived;

        /// <summary>
        /// GetDefault runs on a thread-pool thread through Task.Run, and ConfigureAwait(false) lets
        /// the rest of the method continue off the caller's context. The callback is stored before
        /// the lookup, so it stays set even when no sensor is found and the exception is thrown.
        /// </summary>
        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            _sensor = await Task.Run(() => OrientationSensor.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SENSOR_INIT_FAILED, SensorInitFailedError());
            }
        }

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        #endregion SENSOR

        #region OrientationSensorBase

        protected override OrientationSensor OrientationSensor
        {
            get { return _sensor; }
        }

        protected override NewSensorDataReceived DataReceived
        {
            get { return _dataReceived; }
            set { _dataReceived = value; }
        }

        #endregion OrientationSensorBase

        #region Properties

        /// <summary>
        /// Returns two view models: the minimum report interval as read-only text, and the report
        /// interval as an editable value tied to the given provider and sensor. The sensor values
        /// are passed as lambdas rather than read here.
        /// </summary>
        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            return new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval, () => _sensor.MinimumReportInterval.ToString()),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor),
            };
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // ReadingTransform and ReadingType come back as their enum names, while ReportInterval
            // comes back as the raw uint; any other property fails as unsupported.
            switch (property)
            {
                case ReadWriteSensorProperty.ReadingTransform:
                    return _sensor.ReadingTransform.ToString();

                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;
                case ReadWriteSensorProperty.ReadingType:
                    return _sensor.ReadingType.ToString();
                default:
                    throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED, PropertyNotExistsErrorMessage(property));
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
                        // The unboxing cast succeeds only for a boxed uint; a boxed int such as 16
                        // throws InvalidCastException, which the general catch below wraps.
                        var reportIntervalValue = (uint)value;
                        // Example: with a minimum of 16 ms, a value of 10 is rejected here, and 16
                        // or more is applied to the sensor.
                        if (reportIntervalValue < _sensor.MinimumReportInterval)
                        {
                            throw new Exception();
                        }
                        _sensor.ReportInterval = reportIntervalValue;
                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value));
                }
            }
            catch (WinRTApiException)
            {
                // A WinRTApiException passes through unchanged, so the unsupported-property reason
                // is kept. Every other failure becomes PROPERTY_NOT_SUPPORTED_VALUE_TYPE, with the
                // original as the inner exception.
                throw;
            }
            catch (Exception e)
            {
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value), e);
            }
        }

        #endregion Properties
    }
}
