/*
 * Turns a service controller into a start command that expects Stopped before it runs and Running
 * after.
 */
namespace IA_Recovery
{
    using System.ServiceProcess;

    using IA_Recovery.Properties;

    public class StartServiceCommandExecutor : IServiceCommandExecutor
    {
        private ServiceController service;

        /// <summary>
        /// Stores the controller as given, with no null check, so a null fails only when
        /// ExcuteAction runs.
        /// </summary>
        public StartServiceCommandExecutor(ServiceController service)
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
        /// Start returns once the request is sent and does not wait, so reaching AfterActionStatus
        /// must be checked by the caller.
        /// </summary>
        public void ExcuteAction()
        {
            this.service.Start();
        }

        public ServiceControllerStatus BeforeActionStatus
        {
            get
            {
                return ServiceControllerStatus.Stopped;
            }
        }

        public ServiceControllerStatus AfterActionStatus
        {
            get
            {
                return ServiceControllerStatus.Running;
            }
        }

        public string message
        {
            get
            {
                // {0} is left unfilled; the caller must format it to supply a value.
                return "Service: {0} is stopped. Attempting to start service... ";
            }
        }
    }
}
