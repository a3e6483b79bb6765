// Stand-in for Windows.Foundation.AsyncStatus (WinRT, not served).
namespace Windows.Foundation
{
    public enum AsyncStatus
    {
        Started = 0,
        Completed = 1,
        Canceled = 2,
        Error = 3
    }
}
