/*
 * Records sensor data to one file per sensor while a DataLogger is active. CsvLogger holds the
 * current DataLogger; a DataLogger subscribes to the API's SensorDataUpdated event at
 * construction, creates a SensorDataLogger for each sensor on its first event and appends each
 * record to it. Dispose unsubscribes, traces per-sensor event totals and stops all recorders, so
 * replacing or clearing CsvLogger.DataLogger ends a recording session.
 */
namespace SensorViewer.Common.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;
    using Interfaces;
    using PelteRex.CommonResources;

    public static class CsvLogger
    {
        private static readonly object _lock = new object();

        private static DataLogger _dataLogger;

        public static DataLogger DataLogger
        {
            get
            {
                lock (_lock)
                {
                    return _dataLogger;
                }

            }

            // Replacing the logger disposes the previous one under the lock; assigning null stops
            // recording.
            set
            {
                lock (_lock)
                {
                    var oldLogger = _dataLogger;
                    _dataLogger = value;
                    if (oldLogger != null)
                    {
                        oldLogger.Dispose();
                    }
                }

            }
        }
    }


    public class DataLogger : IDisposable
    {
        private DateTime? _recordingStartTime;

        /// <summary>
        /// A reference type, so incrementing a looked-up instance updates the dictionary entry in
        /// place; it starts at 1 because it is created on a sensor's first event.
        /// </summary>
        private class Counter
        {
            public int Count = 1;
        }

        private readonly object _lock = new object();
 
        private readonly Dictionary<GeneralSensor, Counter> _totalEvents = new Dictionary<GeneralSensor, Counter>();
 
        private readonly ISensorsApi _api;

        private readonly string _filesDirectory;

        private readonly TimestampType _timeStampType;

        private readonly NameGenerator _nameGenerator;

        private readonly Dictionary<GeneralSensor, SensorDataLogger> _recorders;

        private bool _disposed;

        public DataLogger(ISensorsApi api, string filesDirectory, TimestampType timeStampType)
        {
            this._filesDirectory = filesDirectory;
            this._timeStampType = timeStampType;
            this._api = api;
            this._nameGenerator = new NameGenerator();

            _recorders = new Dictionary<GeneralSensor, SensorDataLogger>();

            // Events can arrive as soon as the constructor subscribes; each is handled under
            // _lock.
            _api.SensorDataUpdated += ApiOnSensorDataUpdated;
            Trace.WriteLine("Creating a new instance of DataLogger"); 
        }

        private void ApiOnSensorDataUpdated(object sender, SensorViewer.Common.EventArgs.SensorDataEventArgs sensorDataEventArgs)
        {
            lock (this._lock)
            {
                if (this._disposed)
                {
                    return;
                }

                // The first event's timestamp becomes the start time used for the duration traced
                // in Dispose.
                this._recordingStartTime = this._recordingStartTime ?? sensorDataEventArgs.SensorRecord.TimeStamp;
                var sensorToRecord = sensorDataEventArgs.GeneralSensor;

                Counter counter;
                if (_totalEvents.TryGetValue(sensorToRecord, out counter))
                {
                    counter.Count++;
                }
                else
                {
                    _totalEvents.Add(sensorToRecord, new Counter());
                }

                SensorDataLogger recorder;
                if (!_recorders.TryGetValue(sensorToRecord, out recorder))
                {
                    // Recorders are created lazily, one per sensor, in _filesDirectory with a name
                    // from the NameGenerator.
                    var fileName = this._nameGenerator.GetName(sensorToRecord);
                    recorder = new SensorDataLogger(Path.Combine(this._filesDirectory, fileName),
                                                    this._timeStampType);
                    _recorders.Add(sensorDataEventArgs.GeneralSensor, recorder);
                }
                var deviceOrientationSensorRecord = sensorDataEventArgs.SensorRecord as DeviceOrientationSensorRecord;
                // Device orientation records are converted before writing; other records are
                // appended as received.
                var recordToRecord = deviceOrientationSensorRecord == null ? sensorDataEventArgs.SensorRecord : deviceOrientationSensorRecord.GetCsvFormatDeviceOrientationRecord();
                recorder.AppendRecord(recordToRecord);
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Set before taking the lock, so an event handler already waiting on the lock sees it
            // and returns without writing.
            _disposed = true;

            lock (this._lock)
            {
                this._api.SensorDataUpdated -= ApiOnSensorDataUpdated;

                var duration = TimeSpan.Zero;
                if (_recordingStartTime != null)
                {
                    // Duration runs from the first event's timestamp to now; with no events it
                    // stays zero.
                    duration = DateTime.Now - _recordingStartTime.Value;
                }

                foreach (var countData in _totalEvents)
                {
                    Trace.WriteLine(string.Format("Total events for sensor {0} is {1} in {2} ms", countData.Key.FriendlyName, countData.Value.Count, duration.TotalMilliseconds));
                }
                _totalEvents.Clear();
  
                var tasks = new List<Task>();
                // Recorders stop in parallel and Dispose blocks until all have finished; recorder1
                // copies the loop variable for the lambda.
                foreach (var recorder in _recorders)
                {
                    var recorder1 = recorder;
                    tasks.Add(Task.Factory.StartNew(()=> recorder1.Value.StopRecording()));
                }

                Task.WaitAll(tasks.ToArray());
                // The name generator is cleared only after every recorder has stopped.
                this._nameGenerator.Clear();
            }
        }
    }
 }
