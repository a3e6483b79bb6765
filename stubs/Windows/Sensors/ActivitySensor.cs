// Stand-in for Windows.Devices.Sensors.ActivitySensor (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class ActivitySensor : StandInSensor<ActivitySensor, ActivitySensorReading, ActivitySensorReadingChangedEventArgs>
    {
        private ActivitySensor(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("ActivitySensor");
        }

        public static IAsyncOperation<ActivitySensor> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<ActivitySensor>(deviceId);
        }

        public static IAsyncOperation<ActivitySensor> GetDefaultAsync()
        {
            return SensorDevices.Async(SensorDevices.Get("ActivitySensor", id => new ActivitySensor(id)));
        }

        private readonly System.Collections.Generic.List<ActivityType> _subscribed = new System.Collections.Generic.List<ActivityType>();
        public System.Collections.Generic.IList<ActivityType> SubscribedActivities { get { return _subscribed; } }
        public System.Collections.Generic.IReadOnlyList<ActivityType> SupportedActivities { get { return new[] { ActivityType.Idle, ActivityType.Walking }; } }
        public double PowerInMilliwatts { get { return 1; } }
        public IAsyncOperation<ActivitySensorReading> GetCurrentReadingAsync() { return SensorDevices.Async(GetCurrentReading()); }

        protected override ActivitySensorReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new ActivitySensorReading(timestamp, Math.Sin(seconds) < 0 ? ActivityType.Idle : ActivityType.Walking, ActivitySensorReadingConfidence.High);
        }

        protected override ActivitySensorReadingChangedEventArgs CreateArgs(ActivitySensorReading reading)
        {
            return new ActivitySensorReadingChangedEventArgs(reading);
        }
    }

    public sealed class ActivitySensorReading
    {
        internal ActivitySensorReading(DateTimeOffset timestamp, ActivityType activity, ActivitySensorReadingConfidence confidence)
        {
            Timestamp = timestamp;
            Activity = activity;
            Confidence = confidence;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public ActivityType Activity { get; private set; }
        public ActivitySensorReadingConfidence Confidence { get; private set; }
    }

    public sealed class ActivitySensorReadingChangedEventArgs
    {
        internal ActivitySensorReadingChangedEventArgs(ActivitySensorReading reading)
        {
            Reading = reading;
        }

        public ActivitySensorReading Reading { get; private set; }
    }
}
