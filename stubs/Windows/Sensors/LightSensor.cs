// Stand-in for Windows.Devices.Sensors.LightSensor (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class LightSensor : StandInSensor<LightSensor, LightSensorReading, LightSensorReadingChangedEventArgs>
    {
        private LightSensor(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("LightSensor");
        }

        public static IAsyncOperation<LightSensor> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<LightSensor>(deviceId);
        }

        public static LightSensor GetDefault()
        {
            return SensorDevices.Get("LightSensor", id => new LightSensor(id));
        }


        protected override LightSensorReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new LightSensorReading(timestamp, (float)(300 + 50 * Math.Sin(seconds)));
        }

        protected override LightSensorReadingChangedEventArgs CreateArgs(LightSensorReading reading)
        {
            return new LightSensorReadingChangedEventArgs(reading);
        }
    }

    public sealed class LightSensorReading
    {
        internal LightSensorReading(DateTimeOffset timestamp, float illuminanceInLux)
        {
            Timestamp = timestamp;
            IlluminanceInLux = illuminanceInLux;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public float IlluminanceInLux { get; private set; }
    }

    public sealed class LightSensorReadingChangedEventArgs
    {
        internal LightSensorReadingChangedEventArgs(LightSensorReading reading)
        {
            Reading = reading;
        }

        public LightSensorReading Reading { get; private set; }
    }
}
