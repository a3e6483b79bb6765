/*
 * Wraps the default Windows compass as a WinRTSensor, reporting magnetic and true-north headings.
 * InitDefault must run first: it obtains the device and stores the handler, and until it succeeds
 * every property and polling call throws NotSupportedException while StartEvent and StopEvent
 * return false. ReportInterval is the only property that can be read or written. Polling and
 * ReadingChanged events both produce records through GetSensorRecord, which reuses the Metadata
 * built once in the constructor.
 */
using System;
using System.Collections.Generic;
using PelteRex.CommonResources;
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using Windows.Devices.Sensors;
using Windows.Foundation;
using WinRTActionProvider.Abstract;

namespace WinRTActionProvider.Sensors
{
    public class WinRTCompass : WinRTSensor
    {
        private const SensorType SENSOR_TYPE = SensorType.Compass;
        /// <summary>
        /// Null until InitDefault succeeds; the members below check it before touching the device.
        /// </summary>
        protected Compass _sensor;
        private readonly Metadata _metadata;
        /// <summary>
        /// Invoked by ReadingChanged and set to null by Clear on Dispose.
        /// </summary>
        protected NewSensorDataReceived _dataReceived;
        public async override System.Threading.Tasks.Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            // The handler is stored before the device lookup, so it stays set even if the lookup
            // fails and the method throws.
            _dataReceived = newSensorDataHandler;
            // Compass.GetDefault runs on a thread-pool thread and returns null when no compass is
            // available.
            _sensor = await System.Threading.Tasks.Task.Run(() => Compass.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SENSOR_INIT_FAILED, this.SensorInitFailedError());
            }
        }
       
        public override SensorType SensorType
        {
            get
            {
                return SENSOR_TYPE;
            }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // Each entry is built by a GetSafely helper, so a failing read appears as a view model
            // carrying the exception instead of aborting the list.
            return new List<PropertyViewModel>()
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinReportInterval, () => _sensor.MinimumReportInterval.ToString()),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor)
            };
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // Only ReportInterval is readable; any other property raises WinRTApiException with
            // PROPERTY_NOT_SUPPORTED.
            switch (property)
            {
                case ReadWriteSensorProperty.ReportInterval:
                    return _sensor.ReportInterval;

                default:
                    throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED, PropertyNotExistsErrorMessage(property.ToString()));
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
                        // The unboxing cast requires a boxed uint; a boxed int such as 100 throws
                        // InvalidCastException, which the general catch below wraps.
                        var reportInterval = (uint)value;
                        // Values under the device minimum are rejected; with a minimum of 16, a
                        // value of 10 throws here and ends up wrapped as
                        // PROPERTY_NOT_SUPPORTED_VALUE_TYPE.
                        if (reportInterval < this._sensor.MinimumReportInterval)
                        {
                            throw new Exception();
                        }
                        this._sensor.ReportInterval = reportInterval;
                        break;

                    default:
                        throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value));
                }
            }
            catch (WinRTApiException)
            {
                // The WinRTApiException from the default case is rethrown unchanged so it is not
                // wrapped a second time.
                throw;
            }
            catch (Exception exp)
            {
                // Every other failure, including the cast and the minimum check, becomes a
                // WinRTApiException that keeps the original as its inner exception.
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value), exp);
            }
        }
      
        protected override SensorRecord Poll(uint timeout)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            var reading = _sensor.GetCurrentReading();

            // A null reading becomes a WinRTApiException with READING_NULL, which ReadReport
            // passes to its caller.
            if (reading == null)
            {
                throw new WinRTApiException(WinRTFailureReason.READING_NULL, this.GetReadingNullError());
            }

            return this.GetSensorRecord(reading);
        }
        
        /// <summary>
        /// Each call adds another subscription, so repeated calls forward each reading more than
        /// once until StopEvent removes them.
        /// </summary>
        public override bool StartEvent()
        {
            if (_sensor == null) { return false; }

            _sensor.ReadingChanged += ReadingChanged;

            return true;
        }

        public override bool StopEvent()
        {
            if (_sensor == null) { return false; }

            _sensor.ReadingChanged -= ReadingChanged;

            return true;
        }

        protected override void Clear()
        {
            _dataReceived = null;
        }

        private void ReadingChanged(object sender, CompassReadingChangedEventArgs e)
        {
            if (_dataReceived != null)
            {
                _dataReceived(GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
            }
        }

        public WinRTCompass()
        {
            // Built once per instance and shared by every record this sensor produces; the field
            // names follow the order of the Data array.
            _metadata = new Metadata(SENSOR_TYPE.ToString(),
                "HeadingMagneticNorth", "HeadingTrueNorth") { DataFieldUnits = new[] { "degree", "degree" } };
        }

        protected virtual SensorRecord GetSensorRecord(CompassReading reading)
        {
            // HeadingTrueNorth is nullable and a missing value is stored as 0.0, so in Data it
            // cannot be told apart from a heading of exactly 0 degrees.
            return new SensorRecord
            {
                Data = new[] { reading.HeadingMagneticNorth, reading.HeadingTrueNorth ?? 0.0 },
                Metadata = new[] { _metadata },
                Sensor = new GeneralSensor(this.SensorType, SensorId) { Description = SENSOR_TYPE.ToString() },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
        }
    }
}
