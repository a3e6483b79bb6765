// Stand-in for Windows.Devices.Sensors.Altimeter (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Altimeter : StandInSensor<Altimeter, AltimeterReading, AltimeterReadingChangedEventArgs>
    {
        private Altimeter(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("Altimeter");
        }

        public static IAsyncOperation<Altimeter> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Altimeter>(deviceId);
        }

        public static Altimeter GetDefault()
        {
            return SensorDevices.Get("Altimeter", id => new Altimeter(id));
        }


        protected override AltimeterReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new AltimeterReading(timestamp, Math.Sin(seconds));
        }

        protected override AltimeterReadingChangedEventArgs CreateArgs(AltimeterReading reading)
        {
            return new AltimeterReadingChangedEventArgs(reading);
        }
    }

    public sealed class AltimeterReading
    {
        internal AltimeterReading(DateTimeOffset timestamp, double altitudeChangeInMeters)
        {
            Timestamp = timestamp;
            AltitudeChangeInMeters = altitudeChangeInMeters;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public double AltitudeChangeInMeters { get; private set; }
    }

    public sealed class AltimeterReadingChangedEventArgs
    {
        internal AltimeterReadingChangedEventArgs(AltimeterReading reading)
        {
            Reading = reading;
        }

        public AltimeterReading Reading { get; private set; }
    }
}
