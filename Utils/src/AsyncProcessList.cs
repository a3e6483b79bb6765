using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Utils
{
    /// <summary>
    /// The processes that CMD started without waiting (asynchronous commands), by process name,
    /// with their start time, so that a later step can wait for the rest of its timeout and check them.
    /// </summary>
    public static class AsyncProcessList
    {
        private static readonly Dictionary<string, KeyValuePair<Process, DateTime>> _processes =
            new Dictionary<string, KeyValuePair<Process, DateTime>>(StringComparer.OrdinalIgnoreCase);

        public static void Add(string processName, Process process)
        {
            lock (_processes)
                _processes[processName] = new KeyValuePair<Process, DateTime>(process, DateTime.Now);
        }

        public static Process Get(string processName)
        {
            lock (_processes)
                return processName != null && _processes.ContainsKey(processName) ? _processes[processName].Key : null;
        }

        /// <summary>Milliseconds since the named process was started; 0 when it is not listed.</summary>
        public static int GetElapsedtime(string processName)
        {
            lock (_processes)
            {
                if (processName == null || !_processes.ContainsKey(processName))
                    return 0;
                return (int)(DateTime.Now - _processes[processName].Value).TotalMilliseconds;
            }
        }

        public static void CleanProcessList()
        {
            lock (_processes)
            {
                foreach (var entry in _processes.Values)
                    entry.Key.Dispose();
                _processes.Clear();
            }
        }
    }
}
