// Stand-in for the native sensor object behind Windows7.Sensors.Sensor (not served): while an event
// sink is set, it hands the sink a new reading every report interval.
using System.Threading;

namespace Windows7.Sensors
{
    public sealed class SensorEventSource
    {
        private readonly object _lock = new object();
        private Timer _timer;
        private Sensor _sink;

        public void SetEventSink(object sink)
        {
            lock (_lock)
            {
                _sink = sink as Sensor;
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }

                if (_sink != null)
                {
                    var interval = (int)_sink.ReportInterval;
                    _timer = new Timer(o => Raise(), null, interval, interval);
                }
            }
        }

        private void Raise()
        {
            var sink = _sink;
            if (sink != null)
            {
                sink.OnDataUpdated();
            }
        }
    }
}
