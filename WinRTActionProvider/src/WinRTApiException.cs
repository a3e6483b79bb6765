/*
 * Exception that carries a WinRTFailureReason along with its message, so callers can act on the
 * cause. The reason is fixed at construction and read through FailureReason.
 */
using System;

namespace WinRTActionProvider
{
    [Serializable]
    public class WinRTApiException : Exception
    {
        private readonly WinRTFailureReason _winRTFailureReason;

        public WinRTApiException(WinRTFailureReason winRTFailureReason, string message) : base(message)
        {
            _winRTFailureReason = winRTFailureReason;
        }

        public WinRTApiException(WinRTFailureReason winRTFailureReason, string message, Exception inner) : base(message, inner)
        {
            _winRTFailureReason = winRTFailureReason;
        }

        public WinRTFailureReason FailureReason { get { return _winRTFailureReason; } }
    }
}
