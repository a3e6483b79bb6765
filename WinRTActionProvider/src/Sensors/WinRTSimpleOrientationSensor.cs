/*
 * Wraps the Windows Runtime SimpleOrientationSensor, which reports the device's coarse orientation
 * as a SimpleOrientation value. Readings arrive either through Poll, which asks for the current
 * orientation, or through the OrientationChanged event once StartEvent has subscribed; both paths
 * build the same kind of SensorRecord through GetSensorRecord. InitDefault must succeed first,
 * since the other members throw or return false while _sensor is null. No properties are listed or
 * readable, and ReadingTransform is the only writable one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Graphics.Display;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using WinRTActionProvider.Abstract;
using Windows.Devices.Sensors;

namespace WinRTActionProvider.Sensors
{
    public class WinRTSimpleOrientationSensor : WinRTSensor
    {
        #region SENSOR

        private const SensorType SENSOR_TYPE = SensorType.SimpleDeviceOrientation;
        protected SimpleOrientationSensor _sensor;
        private NewSensorDataReceived _dataReceived;

        /// <summary>
        /// The callback is kept before the lookup. If no default sensor exists, the method throws
        /// SENSOR_INIT_FAILED.
        /// </summary>
        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            _sensor = await Task.Run(() => SimpleOrientationSensor.GetDefault()).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SENSOR_INIT_FAILED, SensorInitFailedError());
            }
        }

        #endregion SENSOR

        #region Properties

        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }

        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // Returns an empty list, not null, so callers can enumerate it without a check.
            return new List<PropertyViewModel>();
        }

        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            // No property can be read, so once the null check passes this always throws.
            throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED, PropertyNotExistsErrorMessage(property));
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
                    case ReadWriteSensorProperty.ReadingTransform:
                        // The value must be a string naming a DisplayOrientations member, matched
                        // without regard to case: "landscape" becomes Landscape. A non-string
                        // throws InvalidCastException, and null or an unknown name throws from
                        // Enum.Parse; both are wrapped below.
                        _sensor.ReadingTransform = (DisplayOrientations)Enum.Parse(typeof(DisplayOrientations), (string)value, ignoreCase: true);
                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value));
                }
            }
            catch (WinRTApiException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value), e);
            }
        }

        #endregion Properties

        #region Poll / Event

        protected override SensorRecord Poll(uint timeout)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            return GetSensorRecord(_sensor.GetCurrentOrientation());
        }

        /// <summary>
        /// StartEvent and StopEvent return false rather than throw when no sensor was found. They
        /// return true once the handler has been added or removed.
        /// </summary>
        public override bool StartEvent()
        {
            if (_sensor == null)
            {
                return false;
            }

            _sensor.OrientationChanged += ReadingChanged;
            return true;
        }

        public override bool StopEvent()
        {
            if (_sensor == null)
            {
                return false;
            }

            _sensor.OrientationChanged -= ReadingChanged;
            return true;
        }

        /// <summary>
        /// Dropping the callback makes ReadingChanged ignore later events, because it checks for
        /// null before invoking.
        /// </summary>
        protected override void Clear()
        {
            _dataReceived = null;
        }

        private void ReadingChanged(object sender, SimpleOrientationSensorOrientationChangedEventArgs e)
        {
            if (_dataReceived != null)
            {
                _dataReceived(GetSensorRecord(e.Orientation), null, default(SensorEventType));
            }
        }

        /// <summary>
        /// Packs one orientation into a record. Its single data string is the enum name, such as
        /// "Rotated90DegreesCounterclockwise", and it lines up with the one "Orientation" column in
        /// _metadata. The two timestamps come from separate calls, so they can differ slightly.
        /// </summary>
        private SensorRecord GetSensorRecord(SimpleOrientation orientation)
        {
            return new SensorRecord
            {
                DataString = new[] { orientation.ToString() },
                Metadata = new[] { _metadata },
                Sensor = new GeneralSensor(SensorType, SensorId) { Description = SensorType.SimpleDeviceOrientation.ToString() },
                TimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime(),
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
        }
        #endregion Poll / Event
        #region Metadata
        /// <summary>
        /// One instance is shared by every record. As a field initializer it is set before any
        /// constructor body runs, so its place at the end of the class does not matter.
        /// </summary>
        private readonly Metadata _metadata = new Metadata(SensorType.SimpleDeviceOrientation.ToString(), new[] { "Orientation" });
        #endregion Metadata
    }
}
