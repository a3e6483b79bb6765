// Stand-in for the Windows service control manager behind System.ServiceProcess.ServiceController, which Mono
// does not implement on Linux: the services and drivers of this machine are the Win32_Service and
// Win32_SystemDriver instances of the WMI stand-in (stubs/System.Management, its wmi.ini), the database that
// WMI shows of the service control manager on Windows. Start and Stop set the instance's State (no program runs
// behind a service here), so what one program starts or stops, another sees, through either API.
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController : Component
    {
        private const string ServiceClass = "Win32_Service";
        private const string DriverClass = "Win32_SystemDriver";
        private readonly string _className = ServiceClass;
        private readonly string _machineName = ".";

        public ServiceController()
        {
        }

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        private ServiceController(string name, string className, string machineName)
        {
            ServiceName = name;
            _className = className;
            _machineName = machineName;
        }

        public string ServiceName { get; set; }

        public string DisplayName
        {
            get { return (string)Find()["DisplayName"]; }
        }

        /// <summary>Read from the database at each call.</summary>
        public ServiceControllerStatus Status
        {
            get { return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), ((string)Find()["State"]).Replace(" ", string.Empty), true); }
        }

        /// <summary>Nothing is kept to refresh: Status is read at each call.</summary>
        public void Refresh()
        {
        }

        public void Start()
        {
            SetState(Status == ServiceControllerStatus.Stopped, "Running", "Cannot start service {0} on computer '{1}': an instance of the service is already running.");
        }

        public void Stop()
        {
            SetState(Status != ServiceControllerStatus.Stopped, "Stopped", "Cannot stop {0} service on computer '{1}': the service has not been started.");
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                {
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(250);
            }
        }

        public static ServiceController[] GetServices()
        {
            return GetServices(".");
        }

        public static ServiceController[] GetServices(string machineName)
        {
            return Query(ServiceClass, machineName, string.Empty).Select(s => new ServiceController((string)s["Name"], ServiceClass, machineName)).ToArray();
        }

        public static ServiceController[] GetDevices()
        {
            return Query(DriverClass, ".", string.Empty).Select(s => new ServiceController((string)s["Name"], DriverClass, ".")).ToArray();
        }

        private static ManagementObject[] Query(string className, string machineName, string condition)
        {
            var scope = new ManagementScope(string.Format(@"\\{0}\root\cimv2", machineName));
            using (var searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM " + className + condition)))
            {
                return searcher.Get().Cast<ManagementObject>().ToArray();
            }
        }

        private ManagementObject Find()
        {
            ManagementObject service = Query(_className, _machineName, string.Format(" WHERE Name = '{0}'", ServiceName)).FirstOrDefault();
            if (service == null)
            {
                throw new InvalidOperationException(string.Format("Service {0} was not found on computer '{1}'.", ServiceName, _machineName));
            }
            return service;
        }

        private void SetState(bool allowed, string state, string refusal)
        {
            if (!allowed)
            {
                throw new InvalidOperationException(string.Format(refusal, ServiceName, _machineName));
            }
            ManagementObject service = Find();
            service["State"] = state;
            service.Put();
        }
    }
}
