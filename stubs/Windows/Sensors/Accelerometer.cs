// Stand-in for Windows.Devices.Sensors.Accelerometer (WinRT, not served): an in-memory accelerometer
// whose reading changes over time.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class Accelerometer : StandInSensor<Accelerometer, AccelerometerReading, AccelerometerReadingChangedEventArgs>
    {
        private TypedEventHandler<Accelerometer, AccelerometerShakenEventArgs> _shaken;

        private Accelerometer(string deviceId, AccelerometerReadingType readingType) : base(deviceId)
        {
            ReadingType = readingType;
        }

        public AccelerometerReadingType ReadingType { get; private set; }

        public static Accelerometer GetDefault()
        {
            return GetDefault(AccelerometerReadingType.Standard);
        }

        public static Accelerometer GetDefault(AccelerometerReadingType readingType)
        {
            return SensorDevices.Get("Accelerometer" + readingType, id => new Accelerometer(id, readingType));
        }

        public static string GetDeviceSelector(AccelerometerReadingType readingType)
        {
            return SensorDevices.Selector("Accelerometer" + readingType);
        }

        public static IAsyncOperation<Accelerometer> FromIdAsync(string deviceId)
        {
            return SensorDevices.FromId<Accelerometer>(deviceId);
        }

        public event TypedEventHandler<Accelerometer, AccelerometerShakenEventArgs> Shaken
        {
            add { _shaken += value; }
            remove { _shaken -= value; }
        }

        protected override AccelerometerReading CreateReading(DateTimeOffset timestamp, double seconds)
        {
            var gravity = ReadingType == AccelerometerReadingType.Linear ? 0 : -1;
            return new AccelerometerReading(timestamp, 0.1 * Math.Sin(seconds), 0.1 * Math.Cos(seconds), gravity + 0.05 * Math.Sin(2 * seconds));
        }

        protected override AccelerometerReadingChangedEventArgs CreateArgs(AccelerometerReading reading)
        {
            return new AccelerometerReadingChangedEventArgs(reading);
        }

        /// <summary>
        /// A reading more than half a g off its rest value counts as a shake.
        /// </summary>
        protected override void OnTick(AccelerometerReading reading)
        {
            var handler = _shaken;
            if (handler != null && Math.Abs(reading.AccelerationX) > 0.5)
            {
                handler(this, new AccelerometerShakenEventArgs(reading.Timestamp));
            }
        }
    }

    public sealed class AccelerometerReading
    {
        internal AccelerometerReading(DateTimeOffset timestamp, double x, double y, double z)
        {
            Timestamp = timestamp;
            AccelerationX = x;
            AccelerationY = y;
            AccelerationZ = z;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public double AccelerationX { get; private set; }
        public double AccelerationY { get; private set; }
        public double AccelerationZ { get; private set; }
    }

    public sealed class AccelerometerReadingChangedEventArgs
    {
        internal AccelerometerReadingChangedEventArgs(AccelerometerReading reading)
        {
            Reading = reading;
        }

        public AccelerometerReading Reading { get; private set; }
    }

    public sealed class AccelerometerShakenEventArgs
    {
        internal AccelerometerShakenEventArgs(DateTimeOffset timestamp)
        {
            Timestamp = timestamp;
        }

        public DateTimeOffset Timestamp { get; private set; }
    }
}
