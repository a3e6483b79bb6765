// Stand-in for Windows.Devices.Sensors.Barometer (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Barometer : StandInSensor<Barometer, BarometerReading, BarometerReadingChangedEventArgs>
    {
        private Barometer(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("Barometer");
        }

        public static IAsyncOperation<Barometer> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Barometer>(deviceId);
        }

        public static Barometer GetDefault()
        {
            return SensorDevices.Get("Barometer", id => new Barometer(id));
        }


        protected override BarometerReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new BarometerReading(timestamp, 1013.25 + Math.Sin(seconds));
        }

        protected override BarometerReadingChangedEventArgs CreateArgs(BarometerReading reading)
        {
            return new BarometerReadingChangedEventArgs(reading);
        }
    }

    public sealed class BarometerReading
    {
        internal BarometerReading(DateTimeOffset timestamp, double stationPressureInHectopascals)
        {
            Timestamp = timestamp;
            StationPressureInHectopascals = stationPressureInHectopascals;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public double StationPressureInHectopascals { get; private set; }
    }

    public sealed class BarometerReadingChangedEventArgs
    {
        internal BarometerReadingChangedEventArgs(BarometerReading reading)
        {
            Reading = reading;
        }

        public BarometerReading Reading { get; private set; }
    }
}
