using System;
using System.Collections.Generic;
using System.Threading;
using APSCommon.Drivers;
using UtilsInterfaces;

namespace Utils
{
    /// <summary>
    /// Logs the power device's readings at a fixed refresh frequency (milliseconds).
    /// </summary>
    public class APSInfoLogger
    {
        public const int DefaultRefreshFrequency = 1000;
        public const int LowestRefreshFrequency = 500;
        private const string TraceAction = "Intel® APS Trace";

        /// <summary>
        /// The last reading logged by any logger; a reading equal to it is not logged again.
        /// </summary>
        private static string _lastAPSInfo;

        private readonly IAPSDriver _driver;
        private readonly int _refreshFrequency;
        private readonly bool _readPowerOnStart;
        private readonly ManualResetEvent _stop = new ManualResetEvent(false);
        private Thread _thread;

        public List<ILoggerRecord> Logs { get; } = new List<ILoggerRecord>();

        public APSInfoLogger(IAPSDriver driver, int refreshFrequency, bool readPowerOnStart)
        {
            _driver = driver;
            _refreshFrequency = refreshFrequency;
            _readPowerOnStart = readPowerOnStart;
        }

        /// <summary>
        /// Forgets the last reading, so the next logger logs its first reading.
        /// </summary>
        public static void ResetLastAPSInfo()
        {
            _lastAPSInfo = null;
        }

        public void StartLogging()
        {
            _stop.Reset();
            _thread = new Thread(() =>
            {
                if (_readPowerOnStart)
                    LogReading();
                while (!_stop.WaitOne(_refreshFrequency))
                    LogReading();
            }) { IsBackground = true, Name = "APSInfoLogger" };
            _thread.Start();
        }

        public void StopLogging()
        {
            _stop.Set();
            _thread?.Join();
        }

        private void LogReading()
        {
            string info;
            try
            {
                info = string.Format("System state: {0}, Power source: {1}", _driver.GetSystemState(), _driver.GetPowerSource());
            }
            catch (Exception ex)
            {
                info = "Reading the power provider failed: " + ex.Message;
            }
            if (info == _lastAPSInfo)
                return;
            _lastAPSInfo = info;
            DateTime now = DateTime.Now;
            lock (Logs)
            {
                Logs.Add(new LoggerRecord { Action = TraceAction, ActionTimeStamp = now, Result = info, ResultTimeStamp = now });
            }
        }
    }
}
