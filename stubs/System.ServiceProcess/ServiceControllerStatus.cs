// Stand-in for System.ServiceProcess (see ServiceController.cs): a service's state, as Win32_Service State names it without spaces.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }
}
