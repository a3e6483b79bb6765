/*
 * Numbered outcome codes, 1 through 6, for a VNC viewer connection attempt.
 */
namespace PIKVM
{
    public enum VNCViewerStatus : int
    {
        ConnectionTimedOut = 1,
        ServerUnsupported = 2,
        AuthenticationFailure = 3,
        Succeeded = 4,
        ConnectionClosed = 5,
        Unknown = 6,
    }
}
