using UtilsInterfaces;

namespace Utils.ResultsLog
{
    /// <summary>
    /// Read side of a result log: its records, or a copy of them that later logging does not change.
    /// </summary>
    public interface IResultReader
    {
        ILoggerRecord[] Records { get; set; }
        ILoggerRecord[] RecordsCopy { get; }
    }
}
