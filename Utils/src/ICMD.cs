using System.ServiceModel;

namespace Utils
{
    /// <summary>
    /// Runs a command line on the agent's machine; ExitCode is that of the last run in the session.
    /// </summary>
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "CMD")]
    public interface ICMD
    {
        int ExitCode { [OperationContract] get; }

        [OperationContract]
        bool RunCommandLine(string path, string command, string arguments, int? timeout, out string output, out string errorOutput);
    }
}
