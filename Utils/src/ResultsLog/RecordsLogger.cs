using System;
using System.Collections.Generic;
using System.Linq;
using UtilsInterfaces;

namespace Utils.ResultsLog
{
    /// <summary>
    /// Keeps a step's log in memory as records of action and result.
    /// </summary>
    public class RecordsLogger : IResultLogger, IResultReader
    {
        private readonly List<LoggerRecord> _records = new List<LoggerRecord>();
        private readonly object _lock = new object();

        public bool WaitingAction { get; private set; }

        public ILoggerRecord[] Records
        {
            get { lock (_lock) { return _records.ToArray<ILoggerRecord>(); } }
            set
            {
                lock (_lock)
                {
                    _records.Clear();
                    WaitingAction = false;
                    if (value != null)
                        _records.AddRange(value.Select(Copy));
                }
            }
        }

        public ILoggerRecord[] RecordsCopy
        {
            get { lock (_lock) { return _records.Select(Copy).ToArray(); } }
        }

        public void LogAction(string action, params object[] args)
        {
            lock (_lock)
            {
                _records.Add(new LoggerRecord { Action = Format(action, args), ActionTimeStamp = DateTime.Now });
                WaitingAction = true;
            }
        }

        /// <summary>
        /// Completes the waiting action, or stands alone when no action waits.
        /// </summary>
        public void LogResult(string result, params object[] args)
        {
            lock (_lock)
            {
                if (!WaitingAction)
                    _records.Add(new LoggerRecord { Action = string.Empty, ActionTimeStamp = DateTime.Now });
                LoggerRecord last = _records[_records.Count - 1];
                last.Result = Format(result, args);
                last.ResultTimeStamp = DateTime.Now;
                WaitingAction = false;
            }
        }

        public void LogActionAndResult(string action, string result = "", params object[] args)
        {
            LogAction(action, args);
            LogResult(result, args);
        }

        public void Merge(ILoggerRecord[] records)
        {
            if (records == null)
                return;
            lock (_lock)
            {
                _records.AddRange(records.Select(Copy));
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _records.Clear();
                WaitingAction = false;
            }
        }

        private static string Format(string text, object[] args)
        {
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }

        private static LoggerRecord Copy(ILoggerRecord r)
        {
            return new LoggerRecord { Action = r.Action, ActionTimeStamp = r.ActionTimeStamp, Result = r.Result, ResultTimeStamp = r.ResultTimeStamp };
        }
    }
}
