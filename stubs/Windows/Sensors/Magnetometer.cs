// Stand-in for Windows.Devices.Sensors.Magnetometer (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Magnetometer : StandInSensor<Magnetometer, MagnetometerReading, MagnetometerReadingChangedEventArgs>
    {
        private Magnetometer(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("Magnetometer");
        }

        public static IAsyncOperation<Magnetometer> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Magnetometer>(deviceId);
        }

        public static Magnetometer GetDefault()
        {
            return SensorDevices.Get("Magnetometer", id => new Magnetometer(id));
        }


        protected override MagnetometerReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new MagnetometerReading(timestamp, (float)(20 * Math.Sin(seconds)), (float)(20 * Math.Cos(seconds)), -40f, MagnetometerAccuracy.High);
        }

        protected override MagnetometerReadingChangedEventArgs CreateArgs(MagnetometerReading reading)
        {
            return new MagnetometerReadingChangedEventArgs(reading);
        }
    }

    public sealed class MagnetometerReading
    {
        internal MagnetometerReading(DateTimeOffset timestamp, float magneticFieldX, float magneticFieldY, float magneticFieldZ, MagnetometerAccuracy directionalAccuracy)
        {
            Timestamp = timestamp;
            MagneticFieldX = magneticFieldX;
            MagneticFieldY = magneticFieldY;
            MagneticFieldZ = magneticFieldZ;
            DirectionalAccuracy = directionalAccuracy;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public float MagneticFieldX { get; private set; }
        public float MagneticFieldY { get; private set; }
        public float MagneticFieldZ { get; private set; }
        public MagnetometerAccuracy DirectionalAccuracy { get; private set; }
    }

    public sealed class MagnetometerReadingChangedEventArgs
    {
        internal MagnetometerReadingChangedEventArgs(MagnetometerReading reading)
        {
            Reading = reading;
        }

        public MagnetometerReading Reading { get; private set; }
    }
}
