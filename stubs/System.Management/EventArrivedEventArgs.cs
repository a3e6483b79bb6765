// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        /// <summary>The event object: __CLASS the event class, TargetInstance the instance created or deleted.</summary>
        public ManagementBaseObject NewEvent { get; private set; }
    }
}
