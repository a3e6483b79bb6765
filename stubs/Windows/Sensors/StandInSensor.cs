// Stand-in for the common behaviour of the WinRT sensors (Windows.Devices.Sensors, not served): one
// in-memory device with a report interval and a reading transform, whose reading changes over time
// and is pushed every report interval while ReadingChanged has handlers.
using System;
using System.Threading;
using Windows.Foundation;
using Windows.Graphics.Display;

namespace Windows.Devices.Sensors
{
    public abstract class StandInSensor<TSensor, TReading, TArgs> where TSensor : class
    {
        private const uint DEFAULT_REPORT_INTERVAL = 100;
        private static readonly DateTime Start = DateTime.UtcNow;
        private readonly object _lock = new object();
        private TypedEventHandler<TSensor, TArgs> _readingChanged;
        private Timer _timer;
        private uint _reportInterval;

        protected StandInSensor(string deviceId)
        {
            DeviceId = deviceId;
        }

        public string DeviceId { get; private set; }

        public uint MinimumReportInterval
        {
            get { return 16; }
        }

        /// <summary>
        /// Zero asks for the sensor's default interval.
        /// </summary>
        public uint ReportInterval
        {
            get { return _reportInterval; }
            set
            {
                lock (_lock)
                {
                    _reportInterval = value;
                    UpdateTimer();
                }
            }
        }

        public DisplayOrientations ReadingTransform { get; set; }

        public uint ReportLatency { get; set; }

        public uint MaxBatchSize
        {
            get { return 0; }
        }

        public TReading GetCurrentReading()
        {
            return CreateReading(DateTimeOffset.Now, (DateTime.UtcNow - Start).TotalSeconds);
        }

        public event TypedEventHandler<TSensor, TArgs> ReadingChanged
        {
            add
            {
                lock (_lock)
                {
                    _readingChanged += value;
                    UpdateTimer();
                }
            }
            remove
            {
                lock (_lock)
                {
                    _readingChanged -= value;
                    UpdateTimer();
                }
            }
        }

        protected abstract TReading CreateReading(DateTimeOffset timestamp, double seconds);

        protected abstract TArgs CreateArgs(TReading reading);

        protected virtual void OnTick(TReading reading)
        {
        }

        private void UpdateTimer()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            if (_readingChanged != null)
            {
                var interval = (int)(_reportInterval == 0 ? DEFAULT_REPORT_INTERVAL : _reportInterval);
                _timer = new Timer(o => Tick(), null, interval, interval);
            }
        }

        private void Tick()
        {
            var reading = GetCurrentReading();
            var handler = _readingChanged;
            if (handler != null)
            {
                handler(this as TSensor, CreateArgs(reading));
            }

            OnTick(reading);
        }
    }
}
