// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    /// <summary>An event query: the event class (__InstanceCreationEvent, __InstanceDeletionEvent or __InstanceOperationEvent
    /// for both), how often the repository is looked at, and "TargetInstance ISA 'Class'".</summary>
    public class WqlEventQuery
    {
        public string EventClassName { get; set; }

        public TimeSpan WithinInterval { get; set; }

        public string Condition { get; set; }

        public string QueryString
        {
            get { return "select * from " + EventClassName + " within " + WithinInterval.TotalSeconds + (string.IsNullOrEmpty(Condition) ? string.Empty : " where " + Condition); }
        }
    }
}
