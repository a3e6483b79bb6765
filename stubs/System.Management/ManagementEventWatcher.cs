// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    /// <summary>
    /// Watches the repository for instances of the query's class that appear or go away (as WMI does for a
    /// class without an event provider, looking every WithinInterval) and raises EventArrived for each.
    /// </summary>
    public class ManagementEventWatcher : IDisposable
    {
        private Timer _timer;
        private List<string> _known;

        public ManagementEventWatcher()
        {
            Scope = new ManagementScope();
        }

        public ManagementScope Scope { get; set; }

        public WqlEventQuery Query { get; set; }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            Stop();
            _known = Snapshot();
            TimeSpan interval = Query.WithinInterval > TimeSpan.Zero ? Query.WithinInterval : TimeSpan.FromSeconds(1);
            _timer = new Timer(state => Poll(), null, interval, interval);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private string ClassName
        {
            get
            {
                Match isa = Regex.Match(Query.Condition ?? string.Empty, @"TargetInstance\s+ISA\s+['""]([^'""]+)['""]", RegexOptions.IgnoreCase);
                if (!isa.Success)
                {
                    throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + Query.QueryString);
                }
                return isa.Groups[1].Value;
            }
        }

        private List<string> Snapshot()
        {
            return WmiRepository.Instances(WmiRepository.Load(), Scope.Namespace, ClassName)
                .Select(e => string.Join("\n", e.Lines.Select(l => l.Key + "=" + l.Value))).ToList();
        }

        private void Poll()
        {
            List<string> now;
            lock (this)
            {
                now = Snapshot();
                List<string> known = _known;
                _known = now;
                Raise("__InstanceCreationEvent", now.Where(i => !known.Contains(i)));
                Raise("__InstanceDeletionEvent", known.Where(i => !now.Contains(i)));
            }
        }

        private void Raise(string eventClass, IEnumerable<string> instances)
        {
            string wanted = Query.EventClassName ?? string.Empty;
            if (!WmiRepository.Same(wanted, eventClass) && !WmiRepository.Same(wanted, "__InstanceOperationEvent"))
            {
                return;
            }
            foreach (string instance in instances)
            {
                var target = new ManagementBaseObject();
                target.ClassNameValue = ClassName;
                foreach (string line in instance.Split('\n'))
                {
                    string[] nameValue = line.Split(new[] { '=' }, 2);
                    if (target.Properties.Find(nameValue[0]) == null)
                    {
                        target.Properties.Add(nameValue[0], CimType.String, false);
                        target.Properties[nameValue[0]].Value = nameValue.Length > 1 ? nameValue[1] : null;
                    }
                }
                var newEvent = new ManagementBaseObject();
                newEvent.ClassNameValue = eventClass;
                newEvent.Properties.Add("TargetInstance", CimType.Object, false);
                newEvent.Properties["TargetInstance"].Value = target;
                EventArrived?.Invoke(this, new EventArrivedEventArgs(newEvent));
            }
        }
    }
}
