// Stand-in for Windows.Devices.Sensors.Pedometer (WinRT, not served): an in-memory device whose
// reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Pedometer : StandInSensor<Pedometer, PedometerReading, PedometerReadingChangedEventArgs>
    {
        private Pedometer(string deviceId) : base(deviceId)
        {
        }

        public static string GetDeviceSelector()
        {
            return SensorDevices.Selector("Pedometer");
        }

        public static IAsyncOperation<Pedometer> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Pedometer>(deviceId);
        }

        public static IAsyncOperation<Pedometer> GetDefaultAsync()
        {
            return SensorDevices.Async(SensorDevices.Get("Pedometer", id => new Pedometer(id)));
        }

        public System.Collections.Generic.IReadOnlyDictionary<PedometerStepKind, PedometerReading> GetCurrentReadings()
        {
            return new System.Collections.Generic.Dictionary<PedometerStepKind, PedometerReading> { { PedometerStepKind.Walking, GetCurrentReading() } };
        }

        public double PowerInMilliwatts { get { return 1; } }

        protected override PedometerReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return new PedometerReading(timestamp, (int)(seconds * 2), TimeSpan.FromSeconds(seconds), PedometerStepKind.Walking);
        }

        protected override PedometerReadingChangedEventArgs CreateArgs(PedometerReading reading)
        {
            return new PedometerReadingChangedEventArgs(reading);
        }
    }

    public sealed class PedometerReading
    {
        internal PedometerReading(DateTimeOffset timestamp, int cumulativeSteps, TimeSpan cumulativeStepsDuration, PedometerStepKind stepKind)
        {
            Timestamp = timestamp;
            CumulativeSteps = cumulativeSteps;
            CumulativeStepsDuration = cumulativeStepsDuration;
            StepKind = stepKind;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public int CumulativeSteps { get; private set; }
        public TimeSpan CumulativeStepsDuration { get; private set; }
        public PedometerStepKind StepKind { get; private set; }
    }

    public sealed class PedometerReadingChangedEventArgs
    {
        internal PedometerReadingChangedEventArgs(PedometerReading reading)
        {
            Reading = reading;
        }

        public PedometerReading Reading { get; private set; }
    }
}
