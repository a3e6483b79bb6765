// Stand-in for System.ServiceProcess (see ServiceController.cs): how a service starts.
namespace System.ServiceProcess
{
    public enum ServiceStartMode
    {
        Boot = 0,
        System = 1,
        Automatic = 2,
        Manual = 3,
        Disabled = 4
    }
}
