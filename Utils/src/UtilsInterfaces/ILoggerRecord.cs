using System;

namespace UtilsInterfaces
{
    /// <summary>
    /// One line of a step's result log: an action and the result it got, each with its time.
    /// </summary>
    public interface ILoggerRecord
    {
        string Action { get; }
        DateTime ActionTimeStamp { get; }
        string Result { get; }
        DateTime ResultTimeStamp { get; }
    }
}
