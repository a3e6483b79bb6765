/*
 * Base class for WinRT orientation sensors. Subclasses supply the device and the storage for the
 * data callback through the two abstract properties, and this class handles polling, event
 * subscription and record building on top of them. Polled and pushed readings both pass through
 * GetSensorRecord, which returns a DeviceOrientationSensorRecord holding the quaternion and the
 * rotation matrix. Without a sensor, Poll throws NotSupportedException and StartEvent and
 * StopEvent return false.
 */
using System;
using Windows.Foundation;
using Windows.Devices.Sensors;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using WinRTActionProvider.Abstract;

namespace WinRTActionProvider.Sensors
{
    public abstract class WinRTOrientationBase : WinRTSensor
    {
        /// <summary>
        /// Read on every use, so each method sees whatever the subclass returns at that moment.
        /// </summary>
        protected abstract OrientationSensor OrientationSensor { get; }
        protected abstract NewSensorDataReceived DataReceived { get; set; }

        protected override SensorRecord Poll(uint timeout)
        {
            if (OrientationSensor == null)
                throw new NotSupportedException();

            var reading = OrientationSensor.GetCurrentReading();

            if (reading == null)
                throw new WinRTApiException(WinRTFailureReason.READING_NULL, GetReadingNullError());

            return GetSensorRecord(reading);
        }

        #region Events

        public override bool StartEvent()
        {
            if (OrientationSensor == null)
                return false;

            OrientationSensor.ReadingChanged += ReadingChanged;
            return true;
        }

        public override bool StopEvent()
        {
            if (OrientationSensor == null)
                return false;

            OrientationSensor.ReadingChanged -= ReadingChanged;
            return true;
        }

        #endregion

        protected override void Clear()
        {
            // Clears through the subclass setter; the event stays subscribed, but ReadingChanged
            // then delivers nothing.
            DataReceived = null;
        }


        #region Events handling

        private void ReadingChanged(OrientationSensor sender, OrientationSensorReadingChangedEventArgs e)
        {
            DataReceived?.Invoke(GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
        }

        #endregion

        #region Helper methods

        protected virtual SensorRecord GetSensorRecord(OrientationSensorReading reading)
        {
            // The base record keeps empty Data, DataString and field names; the orientation values
            // travel only in the two arrays given to DeviceOrientationSensorRecord.
            var sample = new SensorRecord
            {
                Data = new double[0],
                DataString = new string[0],
                Metadata = new[] { new Metadata(SensorType.ToString(), new string[0]) },
                Sensor = new GeneralSensor(SensorType, SensorId)
                {
                    Description = SensorType.ToString()
                },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
            var quaterion = reading.Quaternion;
            // Four values in X, Y, Z, W order.
            var quaternValues = new[]
            {
                quaterion.X,
                quaterion.Y,
                quaterion.Z,
                quaterion.W
            };
            var rotMatrix = reading.RotationMatrix;
            // Nine values in row-major order, from M11 through M33.
            var rotMatrValues = new[]
            {
                rotMatrix.M11,
                rotMatrix.M12,
                rotMatrix.M13,
                rotMatrix.M21,
                rotMatrix.M22,
                rotMatrix.M23,
                rotMatrix.M31,
                rotMatrix.M32,
                rotMatrix.M33
            };
            return new DeviceOrientationSensorRecord(sample,quaternValues,rotMatrValues);
        }
        #endregion
    }
} 
