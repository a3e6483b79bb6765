using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace Utils
{
    /// <summary>
    /// The Windows services of this machine: status, start type, start and stop within a timeout.
    /// </summary>
    public static class ServiceManagment
    {
        public static ServiceControllerStatus GetServiceStatus(string serviceName)
        {
            using (var service = new ServiceController(serviceName))
                return service.Status;
        }

        /// <summary>
        /// Sets the start type through the service control tool (sc config); true when it succeeded.
        /// </summary>
        public static bool ChangeServiceStartupType(string serviceName, ServiceStartMode startMode)
        {
            string start = startMode == ServiceStartMode.Automatic ? "auto" : startMode == ServiceStartMode.Manual ? "demand" : "disabled";
            using (var process = Process.Start(new ProcessStartInfo("sc", string.Format("config \"{0}\" start= {1}", serviceName, start)) { UseShellExecute = false, CreateNoWindow = true }))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        public static bool StartService(string serviceName, TimeSpan timeout)
        {
            return ChangeStatus(serviceName, ServiceControllerStatus.Running, timeout, service => service.Start());
        }

        public static bool StopService(string serviceName, TimeSpan timeout)
        {
            return ChangeStatus(serviceName, ServiceControllerStatus.Stopped, timeout, service => service.Stop());
        }

        private static bool ChangeStatus(string serviceName, ServiceControllerStatus status, TimeSpan timeout, Action<ServiceController> change)
        {
            using (var service = new ServiceController(serviceName))
            {
                if (service.Status == status)
                    return true;
                change(service);
                try
                {
                    service.WaitForStatus(status, timeout);
                    return true;
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    return false;
                }
            }
        }
    }
}
