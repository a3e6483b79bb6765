// Stand-in for Windows.Devices.Sensors.ProximitySensor (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class ProximitySensor : StandInSensor<ProximitySensor, ProximitySensorReading, ProximitySensorReadingChangedEventArgs>
    {
        private ProximitySensor(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("ProximitySensor");
        }

        public static IAsyncOperation<ProximitySensor> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<ProximitySensor>(deviceId);
        }

        public static ProximitySensor GetDefault()
        {
            return SensorDevices.Get("ProximitySensor", id => new ProximitySensor(id));
        }

        public uint? MinDistanceInMillimeters { get { return 10; } }
        public uint? MaxDistanceInMillimeters { get { return 100; } }

        protected override ProximitySensorReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new ProximitySensorReading(timestamp, (uint)(50 + 40 * Math.Sin(seconds)), Math.Sin(seconds) < 0);
        }

        protected override ProximitySensorReadingChangedEventArgs CreateArgs(ProximitySensorReading reading)
        {
            return new ProximitySensorReadingChangedEventArgs(reading);
        }
    }

    public sealed class ProximitySensorReading
    {
        internal ProximitySensorReading(DateTimeOffset timestamp, uint? distanceInMillimeters, bool isDetected)
        {
            Timestamp = timestamp;
            DistanceInMillimeters = distanceInMillimeters;
            IsDetected = isDetected;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public uint? DistanceInMillimeters { get; private set; }
        public bool IsDetected { get; private set; }
    }

    public sealed class ProximitySensorReadingChangedEventArgs
    {
        internal ProximitySensorReadingChangedEventArgs(ProximitySensorReading reading)
        {
            Reading = reading;
        }

        public ProximitySensorReading Reading { get; private set; }
    }
}
