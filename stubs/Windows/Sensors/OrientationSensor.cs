// Stand-in for Windows.Devices.Sensors.OrientationSensor (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class OrientationSensor : StandInSensor<OrientationSensor, OrientationSensorReading, OrientationSensorReadingChangedEventArgs>
    {
        private OrientationSensor(string deviceId, SensorReadingType readingType) : base(deviceId)
        {
            ReadingType = readingType;
        }

        public SensorReadingType ReadingType { get; private set; }

        public static OrientationSensor GetDefault()
        {
            return GetDefault(SensorReadingType.Absolute);
        }

        public static OrientationSensor GetDefault(SensorReadingType readingType)
        {
            return SensorDevices.Get("OrientationSensor" + readingType, id => new OrientationSensor(id, readingType));
        }

        public static OrientationSensor GetDefault(SensorReadingType readingType, SensorOptimizationGoal optimizationGoal)
        {
            return GetDefault(readingType);
        }

        public static OrientationSensor GetDefaultForRelativeReadings()
        {
            return GetDefault(SensorReadingType.Relative);
        }

        public static string GetDeviceSelector(SensorReadingType readingType)
        {
            return SensorDevices.Selector("OrientationSensor" + readingType);
        }

        public static string GetDeviceSelector(SensorReadingType readingType, SensorOptimizationGoal optimizationGoal)
        {
            return GetDeviceSelector(readingType);
        }

        public static IAsyncOperation<OrientationSensor> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<OrientationSensor>(deviceId);
        }


        protected override OrientationSensorReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new OrientationSensorReading(timestamp, SensorQuaternion.FromYaw(seconds), SensorRotationMatrix.FromYaw(seconds), MagnetometerAccuracy.High);
        }

        protected override OrientationSensorReadingChangedEventArgs CreateArgs(OrientationSensorReading reading)
        {
            return new OrientationSensorReadingChangedEventArgs(reading);
        }
    }

    public sealed class OrientationSensorReading
    {
        internal OrientationSensorReading(DateTimeOffset timestamp, SensorQuaternion quaternion, SensorRotationMatrix rotationMatrix, MagnetometerAccuracy yawAccuracy)
        {
            Timestamp = timestamp;
            Quaternion = quaternion;
            RotationMatrix = rotationMatrix;
            YawAccuracy = yawAccuracy;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public SensorQuaternion Quaternion { get; private set; }
        public SensorRotationMatrix RotationMatrix { get; private set; }
        public MagnetometerAccuracy YawAccuracy { get; private set; }
    }

    public sealed class OrientationSensorReadingChangedEventArgs
    {
        internal OrientationSensorReadingChangedEventArgs(OrientationSensorReading reading)
        {
            Reading = reading;
        }

        public OrientationSensorReading Reading { get; private set; }
    }
}
