// Stand-in for Windows.Devices.Sensors.SimpleOrientationSensor (WinRT, not served): an in-memory
// device whose orientation turns a quarter every few seconds.
using System;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public sealed class SimpleOrientationSensor : StandInSensor<SimpleOrientationSensor, SimpleOrientation, SimpleOrientationSensorOrientationChangedEventArgs>
    {
        private SimpleOrientationSensor(string deviceId) : base(deviceId)
        {
        }

        public static SimpleOrientationSensor GetDefault()
        {
            return SensorDevices.Get("SimpleOrientationSensor", id => new SimpleOrientationSensor(id));
        }

        public SimpleOrientation GetCurrentOrientation()
        {
            return GetCurrentReading();
        }

        /// <summary>
        /// Raised every report interval with the current orientation.
        /// </summary>
        public event TypedEventHandler<SimpleOrientationSensor, SimpleOrientationSensorOrientationChangedEventArgs> OrientationChanged
        {
            add { ReadingChanged += value; }
            remove { ReadingChanged -= value; }
        }

        protected override SimpleOrientation CreateReading(DateTimeOffset timestamp, double seconds)
        {
            return (SimpleOrientation)((int)(seconds / 5) % 4);
        }

        protected override SimpleOrientationSensorOrientationChangedEventArgs CreateArgs(SimpleOrientation reading)
        {
            return new SimpleOrientationSensorOrientationChangedEventArgs(reading, DateTimeOffset.Now);
        }
    }

    public sealed class SimpleOrientationSensorOrientationChangedEventArgs
    {
        internal SimpleOrientationSensorOrientationChangedEventArgs(SimpleOrientation orientation, DateTimeOffset timestamp)
        {
            Orientation = orientation;
            Timestamp = timestamp;
        }

        public SimpleOrientation Orientation { get; private set; }
        public DateTimeOffset Timestamp { get; private set; }
    }
}
