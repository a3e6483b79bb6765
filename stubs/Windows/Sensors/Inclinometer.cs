// Stand-in for Windows.Devices.Sensors.Inclinometer (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Inclinometer : StandInSensor<Inclinometer, InclinometerReading, InclinometerReadingChangedEventArgs>
    {
        private Inclinometer(string deviceId, SensorReadingType readingType) : base(deviceId)
        {
            ReadingType = readingType;
        }

        public SensorReadingType ReadingType { get; private set; }

        public static Inclinometer GetDefault()
        {
            return GetDefault(SensorReadingType.Absolute);
        }

        public static Inclinometer GetDefault(SensorReadingType readingType)
        {
            return SensorDevices.Get("Inclinometer" + readingType, id => new Inclinometer(id, readingType));
        }

        public static Inclinometer GetDefault(SensorReadingType readingType, SensorOptimizationGoal optimizationGoal)
        {
            return GetDefault(readingType);
        }

        public static Inclinometer GetDefaultForRelativeReadings()
        {
            return GetDefault(SensorReadingType.Relative);
        }

        public static string GetDeviceSelector(SensorReadingType readingType)
        {
            return SensorDevices.Selector("Inclinometer" + readingType);
        }

        public static IAsyncOperation<Inclinometer> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Inclinometer>(deviceId);
        }


        protected override InclinometerReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new InclinometerReading(timestamp, 10 * Math.Sin(seconds), 10 * Math.Cos(seconds), 90 + 10 * Math.Sin(seconds), MagnetometerAccuracy.High);
        }

        protected override InclinometerReadingChangedEventArgs CreateArgs(InclinometerReading reading)
        {
            return new InclinometerReadingChangedEventArgs(reading);
        }
    }

    public sealed class InclinometerReading
    {
        internal InclinometerReading(DateTimeOffset timestamp, double pitchDegrees, double rollDegrees, double yawDegrees, MagnetometerAccuracy yawAccuracy)
        {
            Timestamp = timestamp;
            PitchDegrees = pitchDegrees;
            RollDegrees = rollDegrees;
            YawDegrees = yawDegrees;
            YawAccuracy = yawAccuracy;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public double PitchDegrees { get; private set; }
        public double RollDegrees { get; private set; }
        public double YawDegrees { get; private set; }
        public MagnetometerAccuracy YawAccuracy { get; private set; }
    }

    public sealed class InclinometerReadingChangedEventArgs
    {
        internal InclinometerReadingChangedEventArgs(InclinometerReading reading)
        {
            Reading = reading;
        }

        public InclinometerReading Reading { get; private set; }
    }
}
