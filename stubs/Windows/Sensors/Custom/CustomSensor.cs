// Stand-in for Windows.Devices.Sensors.Custom.CustomSensor (WinRT, not served): a vendor sensor found
// by device id; this machine has none, so FromIdAsync finds nothing unless a device was added.
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace Windows.Devices.Sensors.Custom
{
    public sealed class CustomSensor : StandInSensor<CustomSensor, CustomSensorReading, CustomSensorReadingChangedEventArgs>
    {
        private CustomSensor(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector(Guid interfaceId)
        {
            return SensorDevices.Selector(interfaceId.ToString("B"));
        }

        public static IAsyncOperation<CustomSensor> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<CustomSensor>(deviceId);
        }

        protected override CustomSensorReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new CustomSensorReading(timestamp, new Dictionary<string, object> { { "Value", Math.Sin(seconds) } });
        }

        protected override CustomSensorReadingChangedEventArgs CreateArgs(CustomSensorReading reading)
        {
            return new CustomSensorReadingChangedEventArgs(reading);
        }
    }

    public sealed class CustomSensorReading
    {
        internal CustomSensorReading(DateTimeOffset timestamp, IReadOnlyDictionary<string, object> properties)
        {
            Timestamp = timestamp;
            Properties = properties;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public IReadOnlyDictionary<string, object> Properties { get; private set; }
    }

    public sealed class CustomSensorReadingChangedEventArgs
    {
        internal CustomSensorReadingChangedEventArgs(CustomSensorReading reading)
        {
            Reading = reading;
        }

        public CustomSensorReading Reading { get; private set; }
    }
}
