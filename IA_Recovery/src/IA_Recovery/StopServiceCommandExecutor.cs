/*
 * Turns a service controller into a stop command that expects Running before it runs and Stopped
 * after.
 */
namespace IA_Recovery
{
    using System.ServiceProcess;

    using IA_Recovery.Properties;

    public class StopServiceCommandExecutor : IServiceCommandExecutor
    {
        private ServiceController service;

        /// <summary>
        /// Stores the controller as given, with no null check, so a null fails only when
        /// ExcuteAction runs.
        /// </summary>
        public StopServiceCommandExecutor(ServiceController service)
        {
            this.service = service;
        }

        public ServiceController serviceController
        {
            get
            {
                return this.service;
            }
        }
        /// <summary>
        /// Stop returns once the request is sent and does not wait; the caller must confirm the
        /// Stopped status itself.
        /// </summary>
        public void ExcuteAction()
        {
            this.service.Stop();
        }

        public ServiceControllerStatus BeforeActionStatus
        {
            get
            {
                return ServiceControllerStatus.Running;
            }
        }

        public ServiceControllerStatus AfterActionStatus
        {
            get
            {
                return ServiceControllerStatus.Stopped;
            }
        }

        public string message
        {
            get
            {
                // Holds a {0} placeholder that the caller fills with a format call.
                return "Service: {0} running. Attempting to stop service... ";
            }
        }
    }
}
