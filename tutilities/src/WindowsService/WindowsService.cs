/*
 * Stops or starts a Windows service on the local machine by name, waiting up to the given number
 * of seconds for the target state. A service that is not installed is ignored. Errors are written
 * to the console and not rethrown, including a timeout from WaitForStatus, so callers get no
 * signal of failure.
 */
using System;
using System.Linq;
using System.ServiceProcess;

namespace tutilities.WindowsService
{
    public class WindowsService
    {
        public static void StopService(string serviceName, int timeoutInSec)
        {
            if (false == DoesServiceExist(serviceName, Environment.MachineName))
                return;
            try
            {
                ServiceController service = new ServiceController(serviceName);
                Console.WriteLine("The service status is currently set to {0}", service.Status.ToString());

                // A service already stopped or stopping is left alone, and no wait is made even
                // while it is still StopPending.
                if (!service.Status.Equals(ServiceControllerStatus.Stopped) && !service.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(timeoutInSec));
                }
                // Status is a cached snapshot, so Refresh is needed before reading it again.
                service.Refresh();
                Console.WriteLine("The Telnet service status is now set to {0}.", service.Status.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void StartService(string serviceName, int timeoutInSec)
        {
            if (false == DoesServiceExist(serviceName, Environment.MachineName))
                return;
            try
            {
                ServiceController service = new ServiceController(serviceName);
                Console.WriteLine("The service status is currently set to {0}", service.Status.ToString());
                
                // Start is only attempted from Stopped or StopPending; a running or pending-start
                // service is left as it is.
                if (service.Status.Equals(ServiceControllerStatus.Stopped) || service.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(timeoutInSec));   
                }
                // Status is a cached snapshot, so Refresh is needed before reading it again.
                service.Refresh();
                Console.WriteLine("The Telnet service status is now set to {0}.", service.Status.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static bool DoesServiceExist(string serviceName, string machineName)
        {
            ServiceController[] services = ServiceController.GetServices(machineName);
            // Matches on ServiceName, not display name, using an exact case-sensitive comparison.
            var service = services.FirstOrDefault(s => s.ServiceName == serviceName);
            return service != null;
        }
    }


}
