/*
 * Implements polling and event delivery for accelerometers, leaving the concrete Accelerometer
 * instance and the data handler to subclasses. Poll and the ReadingChanged handler both turn an
 * AccelerometerReading into a SensorRecord through GetSensorRecord, while Shaken events produce a
 * timestamp-only record. StartEvent and StopEvent attach and detach both handlers together, and
 * Clear drops the handler so events arriving after Dispose are not forwarded.
 */
using System;
using PelteRex.CommonResources;
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Utils;
using Windows.Devices.Sensors;
using Windows.Foundation;
using WinRTActionProvider.Abstract;

namespace WinRTActionProvider.Sensors
{
    public abstract class WinRTAccelerometerBase : WinRTSensor
    {
        protected abstract NewSensorDataReceived DataReceived { get; set; }
        protected abstract Accelerometer AccelerometerSensor { get; }

        /// <summary>
        /// Builds a new Metadata on each call, naming the X, Y and Z fields in the same order as
        /// the Data array built in GetSensorRecord.
        /// </summary>
        protected Metadata GetMetadata()
        {
            return new Metadata(SensorType.ToString(), "X", "Y", "Z")
            {
                DataFieldUnits = new[] { "g0", "g0", "g0" }
            };
        }

        protected override SensorRecord Poll(uint timeout)
        {
            // A subclass with no device yields NotSupportedException, which ReadReport passes
            // through to its caller.
            if (AccelerometerSensor == null)
            {
                throw new NotSupportedException();
            }

            var reading = AccelerometerSensor.GetCurrentReading();
            if (reading == null)
            {
                throw new WinRTApiException(WinRTFailureReason.READING_NULL, this.GetReadingNullError());
            }

            return this.GetSensorRecord(reading);
      }

        /// <summary>
        /// Returns false without subscribing when no device is present. Calling it twice adds each
        /// handler twice, so each event is then forwarded twice until StopEvent removes one
        /// subscription.
        /// </summary>
        public override bool StartEvent()
        {
            if (AccelerometerSensor == null) { return false; }

            AccelerometerSensor.ReadingChanged += ReadingChanged;
            AccelerometerSensor.Shaken += SensorOnShaken;

            return true;
        }

        public override bool StopEvent()
        {
            if (AccelerometerSensor == null) { return false; }

            AccelerometerSensor.ReadingChanged -= ReadingChanged;
            AccelerometerSensor.Shaken -= SensorOnShaken;

            return true;
        }

        protected override void Clear()
        {
            DataReceived = null;
        }

        private void ReadingChanged(object sender, AccelerometerReadingChangedEventArgs e)
        {
            if (DataReceived != null)
            {
                DataReceived(this.GetSensorRecord(e.Reading), null, SensorEventType.ReadingChanged);
            }
        }

        private void SensorOnShaken(Accelerometer sender, AccelerometerShakenEventArgs args)
        {
            if (this.DataReceived != null)
            {
                // Shake events carry no acceleration values, so Data and Metadata stay unset and
                // only the two timestamps are filled.
                this.DataReceived(new SensorRecord
                {
                    TimeStamp = args.Timestamp.DateTime,
                    SystemTimeStamp = DateTime.Now
                }, null, SensorEventType.Shaken);
            }
        }
      
        /// <summary>
        /// TimeStamp is the device timestamp converted to local time; SystemTimeStamp records when
        /// the record was built on this machine.
        /// </summary>
        protected virtual SensorRecord GetSensorRecord(AccelerometerReading reading)
        {
            return new SensorRecord
            {
                Data = new double[] { reading.AccelerationX, reading.AccelerationY, reading.AccelerationZ },
                Metadata = new[] { this.GetMetadata() },
                Sensor = new GeneralSensor(this.SensorType, SensorId) { Description = this.SensorType.ToString() },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
        }
    }
}
