// Stand-in for Windows.Devices.Sensors.Gyrometer (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Gyrometer : StandInSensor<Gyrometer, GyrometerReading, GyrometerReadingChangedEventArgs>
    {
        private Gyrometer(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("Gyrometer");
        }

        public static IAsyncOperation<Gyrometer> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Gyrometer>(deviceId);
        }

        public static Gyrometer GetDefault()
        {
            return SensorDevices.Get("Gyrometer", id => new Gyrometer(id));
        }


        protected override GyrometerReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new GyrometerReading(timestamp, 5 * Math.Sin(seconds), 5 * Math.Cos(seconds), Math.Sin(2 * seconds));
        }

        protected override GyrometerReadingChangedEventArgs CreateArgs(GyrometerReading reading)
        {
            return new GyrometerReadingChangedEventArgs(reading);
        }
    }

    public sealed class GyrometerReading
    {
        internal GyrometerReading(DateTimeOffset timestamp, double angularVelocityX, double angularVelocityY, double angularVelocityZ)
        {
            Timestamp = timestamp;
            AngularVelocityX = angularVelocityX;
            AngularVelocityY = angularVelocityY;
            AngularVelocityZ = angularVelocityZ;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public double AngularVelocityX { get; private set; }
        public double AngularVelocityY { get; private set; }
        public double AngularVelocityZ { get; private set; }
    }

    public sealed class GyrometerReadingChangedEventArgs
    {
        internal GyrometerReadingChangedEventArgs(GyrometerReading reading)
        {
            Reading = reading;
        }

        public GyrometerReading Reading { get; private set; }
    }
}
