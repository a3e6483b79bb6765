// Stand-in for Windows.Devices.Sensors.Compass (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Compass : StandInSensor<Compass, CompassReading, CompassReadingChangedEventArgs>
    {
        private Compass(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("Compass");
        }

        public static IAsyncOperation<Compass> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Compass>(deviceId);
        }

        public static Compass GetDefault()
        {
            return SensorDevices.Get("Compass", id => new Compass(id));
        }


        protected override CompassReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new CompassReading(timestamp, 180 + 10 * Math.Sin(seconds), 181 + 10 * Math.Sin(seconds), MagnetometerAccuracy.High);
        }

        protected override CompassReadingChangedEventArgs CreateArgs(CompassReading reading)
        {
            return new CompassReadingChangedEventArgs(reading);
        }
    }

    public sealed class CompassReading
    {
        internal CompassReading(DateTimeOffset timestamp, double headingMagneticNorth, double? headingTrueNorth, MagnetometerAccuracy headingAccuracy)
        {
            Timestamp = timestamp;
            HeadingMagneticNorth = headingMagneticNorth;
            HeadingTrueNorth = headingTrueNorth;
            HeadingAccuracy = headingAccuracy;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public double HeadingMagneticNorth { get; private set; }
        public double? HeadingTrueNorth { get; private set; }
        public MagnetometerAccuracy HeadingAccuracy { get; private set; }
    }

    public sealed class CompassReadingChangedEventArgs
    {
        internal CompassReadingChangedEventArgs(CompassReading reading)
        {
            Reading = reading;
        }

        public CompassReading Reading { get; private set; }
    }
}
