using System;
using log4net;
using Utils.ResultsLog;

namespace Utils.Exceptions
{
    /// <summary>
    /// Reporting helpers for caught exceptions: to the debug log, and to the test's result log.
    /// </summary>
    public static class ExceptionExtention
    {
        /// <summary>
        /// Writes the exception (message and stack) to the debug log and hands it back, so the caller
        /// may rethrow or keep it.
        /// </summary>
        public static Exception ReportToDebugLog(this Exception exception, ILog debugLog)
        {
            if (debugLog != null && exception != null)
            {
                debugLog.Error(exception.Message, exception);
            }

            return exception;
        }

        /// <summary>
        /// Writes the exception to the debug log and the message (or, without one, the exception's
        /// message) to the result log as the step's result.
        /// </summary>
        public static Exception ReportUserAndDebugLog(this Exception exception, ILog debugLog, IResultLogger logger, string message = null)
        {
            exception.ReportToDebugLog(debugLog);
            if (logger != null)
            {
                logger.LogResult(message ?? exception.Message);
            }

            return exception;
        }

        /// <summary>
        /// Wraps the exception in a new one that carries the given message; the original stays as
        /// the inner exception.
        /// </summary>
        public static Exception AddMessage(this Exception exception, string message)
        {
            return new Exception(message, exception);
        }
    }
}
