/*
 * Wraps the default Windows ambient light sensor as a WinRTSensor, producing records with one
 * value, illuminance in lux. InitDefault finds the device and stores the callback for pushed data.
 * GetAllProperties, GetProperty and SetProperty expose and change the report interval. Readings
 * reach GetSensorRecord either on demand through Poll or by push through the ReadingChanged
 * subscription that StartEvent and StopEvent manage. Clear removes the callback but leaves the
 * device and any subscription untouched.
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
    public class WinRTLightSensor : WinRTSensor
    {
        #region Sensor specific variables

        const SensorType SENSOR_TYPE = SensorType.LIGHT_SENSOR;
        protected LightSensor _sensor;
        /// <summary>
        /// Created once in the constructor and shared by every record; its single field name pairs
        /// with the single Data entry in GetSensorRecord.
        /// </summary>
        protected readonly Metadata _metadata;

        /// <summary>
        /// Set by InitDefault, cleared by Clear, and invoked for each pushed reading.
        /// </summary>
        protected NewSensorDataReceived _dataReceived;

        #endregion

        public WinRTLightSensor()
        {
            var metadata = new Metadata(SensorType.LIGHT_SENSOR.ToString(), new[] { "Iluminance" });
            metadata.DataFieldUnits = new[] { "lux" };
            _metadata = metadata;
        }

        #region WinRTSensor methods
        /// <summary>
        /// timeout is ignored. The callback is kept before the lookup, so a failed lookup still
        /// leaves it stored.
        /// </summary>
        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // The lookup runs on the thread pool, and the code after it does not return to the
            // caller's context; null means no light sensor is present.
            _sensor = await Task.Run(() => LightSensor.GetDefault()).ConfigureAwait(false);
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
        /// Lists the minimum report interval as read-only text and the report interval as writable,
        /// each read through a lambda passed to the helper.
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
        /// Only ReportInterval can be read; every other property raises PROPERTY_NOT_SUPPORTED.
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
                        // The unboxing succeeds only for a boxed uint; any other boxed type, or
                        // null, throws and is wrapped by the general catch.
                        uint newReportInterval = (uint)value;
                        // With a device minimum of 16, a request for 8 is rejected, while 20 is
                        // written to ReportInterval.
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
                // Keeps WinRTApiException from the default case as it is, rather than wrapping it
                // again.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure is reported as PROPERTY_NOT_SUPPORTED_VALUE_TYPE, and the
                // cause is kept as the inner exception.
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value), ex);
            }
        }

        #endregion

        #region Getting single sensor reading

        /// <summary>
        /// Requires InitDefault to have succeeded, because _sensor is used directly.
        /// </summary>
        protected override SensorRecord Poll(uint timeout)
        {
            // Returns the device's latest reading; null becomes a READING_NULL error.
            var reading = _sensor.GetCurrentReading();

            if (reading == null)
                throw new WinRTApiException(WinRTFailureReason.READING_NULL, GetReadingNullError());

            return GetSensorRecord(reading);
        }

        #endregion

        #region Events

        public override bool StartEvent()
        {
            // Requires an initialized sensor. Each call adds another handler, so StartEvent should
            // be paired with StopEvent to avoid duplicate deliveries.
            _sensor.ReadingChanged += ReadingChanged;
            return true;
        }

        public override bool StopEvent()
        {
            _sensor.ReadingChanged -= ReadingChanged;
            return true;
        }

        #endregion

        protected override void Clear()
        {
            // After this, ReadingChanged still fires but sends nothing.
            _dataReceived = null;
        }
        #endregion
        #region Events handling

        private void ReadingChanged(LightSensor sender, LightSensorReadingChangedEventArgs e)
        {
            // Skips delivery while no callback is set; the second callback argument is always
            // null.
            _dataReceived?.Invoke(GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
        }
        #endregion
        #region Helper methods

        protected virtual SensorRecord GetSensorRecord(LightSensorReading reading)
        {
            // Data holds one value, the lux reading. TimeStamp comes from the device, converted to
            // local time, and SystemTimeStamp is taken at build time.
            return new SensorRecord
            {
                Data = new double[] { reading.IlluminanceInLux },
                Metadata = new[] { _metadata },
                Sensor = new GeneralSensor(SensorType, SensorId)
                {
                    Description = SensorType.LIGHT_SENSOR.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
        }

        #endregion
    }
} 
