// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);
}
