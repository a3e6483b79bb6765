using UtilsInterfaces;

namespace Utils.ResultsLog
{
    /// <summary>
    /// The log a test step writes: actions, each followed by its result.
    /// </summary>
    public interface IResultLogger
    {
        /// <summary>
        /// True while the last action still waits for its result.
        /// </summary>
        bool WaitingAction { get; }

        void LogAction(string action, params object[] args);
        void LogResult(string result, params object[] args);
        void LogActionAndResult(string action, string result = "", params object[] args);
        void Merge(ILoggerRecord[] records);
        void Clear();
    }
}
