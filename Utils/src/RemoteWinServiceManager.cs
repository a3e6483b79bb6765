using System.Linq;
using System.Management;
using System.Threading;

namespace Utils
{
    /// <summary>
    /// Controls the Windows services of another machine through its WMI service (Win32_Service),
    /// logged on with the given account.
    /// </summary>
    public class RemoteWinServiceManager
    {
        private readonly ManagementScope _scope;

        public RemoteWinServiceManager(string host, string userName, string password)
        {
            var options = new ConnectionOptions { Username = userName, Password = password };
            _scope = new ManagementScope(string.Format(@"\\{0}\root\cimv2", host), options);
        }

        public bool CheckServiceExistance(string serviceName)
        {
            return GetService(serviceName) != null;
        }

        public ServiceStatus GetServiceStatus(string serviceName)
        {
            ManagementObject service = GetService(serviceName);
            switch (service?["State"] as string)
            {
                case "Running":
                    return ServiceStatus.RUNNING;
                case "Stopped":
                    return ServiceStatus.STOPPED;
                default:
                    return ServiceStatus.INVALID;
            }
        }

        public void StartService(string serviceName)
        {
            GetService(serviceName)?.InvokeMethod("StartService", null);
        }

        public void StopService(string serviceName)
        {
            GetService(serviceName)?.InvokeMethod("StopService", null);
        }

        /// <summary>
        /// Asks up to tries times, delayMs apart, whether the service has reached the status.
        /// </summary>
        public bool WaitForServiceStatus(string serviceName, ServiceStatus status, int tries, int delayMs)
        {
            for (int i = 0; i < tries; i++)
            {
                if (GetServiceStatus(serviceName) == status)
                    return true;
                Thread.Sleep(delayMs);
            }
            return false;
        }

        private ManagementObject GetService(string serviceName)
        {
            var query = new ObjectQuery(string.Format("SELECT * FROM Win32_Service WHERE Name = '{0}'", serviceName.Replace("'", "\\'")));
            using (var searcher = new ManagementObjectSearcher(_scope, query))
            {
                return searcher.Get().Cast<ManagementObject>().FirstOrDefault();
            }
        }
    }
}
