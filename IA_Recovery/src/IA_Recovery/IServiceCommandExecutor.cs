/*
 * Describes one command against a Windows service: its controller, the status expected before and
 * after the action, and a format message.
 */
namespace IA_Recovery
{
    using System.ServiceProcess;

    using IA_Recovery.Properties;

    public interface IServiceCommandExecutor
    {
        ServiceController serviceController { get; }
        void ExcuteAction();

        ServiceControllerStatus BeforeActionStatus { get; }

        ServiceControllerStatus AfterActionStatus { get; }

        string message { get; }
    }
}
