using System;
using System.Linq;
using System.ServiceProcess;

namespace Common {
    /// <summary>
    /// Looks up Windows services and kernel drivers by service name or display name.
    /// </summary>
    public static class ServiceUtilities {
        /// <summary>
        /// True when the service is installed, and when mustRun is set, also running. A service
        /// manager that can't be asked counts as the service missing.
        /// </summary>
        public static bool queryService(string name, bool mustRun) {
            return Query(() => ServiceController.GetServices(), name, mustRun);
        }

        public static bool queryKernelService(string name, bool mustRun) {
            return Query(() => ServiceController.GetDevices(), name, mustRun);
        }

        private static bool Query(Func<ServiceController[]> list, string name, bool mustRun) {
            try {
                ServiceController service = list().FirstOrDefault(s =>
                    string.Equals(s.ServiceName, name, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(s.DisplayName, name, StringComparison.OrdinalIgnoreCase));
                return service != null && (!mustRun || service.Status == ServiceControllerStatus.Running);
            } catch (Exception) {
                return false;
            }
        }
    }
}
