/*
 * Writes sensor records to a CSV data file in SystemTimeStamp order. The first AppendRecord opens
 * the file and starts a background loop that drains the sorted buffer every 500 ms. StopRecording
 * ends the loop, waits for it, writes whatever is still buffered, then flushes and disposes the
 * file. Every access to the buffer and the file happens under _locker.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using PelteRex.CommonResources.CSVDataFiles;

namespace SensorViewer.Common.Utils
{
    internal class SensorDataLogger
    {
        /// <summary>
        /// The comparer returns 0 for distinct records with equal SystemTimeStamp, so the set keeps
        /// only the first of them.
        /// </summary>
        private readonly SortedSet<SensorRecord> _queue = new SortedSet<SensorRecord>(new RecordComparer());
        private SensorDataFile _sensorDataFile;
        private readonly string _fileName;
        private readonly TimestampType _timeStampType;

        public SensorDataLogger(string fileName, TimestampType timeStampType)
        {
            _fileName = fileName;
            _timeStampType = timeStampType;
        }

        private Task _updateQueueTask;
        private bool _isCollecting;

        private readonly object _locker = new object();
        public void AppendRecord(SensorRecord sensorRecord)
        {
            lock (_locker)
            {
                if (_sensorDataFile == null)
                {
                    _sensorDataFile = new SensorDataFile(_fileName, false, false) { TimestampFormat = "{0:" + CultureInfo.DefaultThreadCurrentCulture.DateTimeFormat.FullDateTimePattern + "}" };

                    _isCollecting = true;
                    _updateQueueTask = Task.Factory.StartNew(() =>
                    {
                        while (_isCollecting)
                        {
                            ParseRecords();
                            Thread.Sleep(500);
                        }
                    });
                }

                _queue.Add(sensorRecord);
            }
        }

        public void StopRecording()
        {
            lock (_locker)
            {
                if (_sensorDataFile == null)
                {
                    return;
                }

                _isCollecting = false;
            }

            // The wait happens outside the lock because the loop's ParseRecords takes _locker, and
            // holding it here would stop the task from finishing.
            _updateQueueTask.Wait();

            lock (_locker)
            {
                // This drains records added after the loop's last pass; Monitor locks are
                // reentrant, so ParseRecords can take _locker again here.
                ParseRecords();

                _sensorDataFile.Flush();
                _sensorDataFile.Dispose();
            }
        }

        private void ParseRecords()
        {
            lock (_locker)
            {
                SensorRecord currentSensorRecord;
                while ((currentSensorRecord = QueueTakeFirst()) != null)
                {
                    _sensorDataFile.AppendSensorRecords(currentSensorRecord, _timeStampType);
                }
            }
        }

        private SensorRecord QueueTakeFirst()
        {
            if (_queue.Any() == false)
            {
                return null;
            }

            // Min is the earliest timestamp, so records are written in time order even if they
            // were appended out of order within a 500 ms window.
            var firstRec = _queue.Min;
            _queue.Remove(firstRec);
            return firstRec;
        }

        private class RecordComparer : IComparer<SensorRecord>
        {
            public int Compare(SensorRecord x, SensorRecord y)
            {
                if (x == y)
                {
                    return 0;
                }

                return x.SystemTimeStamp.CompareTo(y.SystemTimeStamp);
            }
        }
    }
}
