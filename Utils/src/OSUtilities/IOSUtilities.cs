using System;
using System.ServiceModel;

namespace Utils.OSUtilities
{
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "OSUtilities")]
    public interface IOSUtilities
    {
        DateTime LastBootTime { [OperationContract] get; }
        string ECFWVersion { [OperationContract] get; }

        [OperationContract]
        string CheckSysScopeAvailablity();

        [OperationContract]
        string GetSysScopeInfo();

        [OperationContract]
        OSInfo GetOSInfo();

        [OperationContract]
        void SetLocalAgentTime(string consoleTimeZone, DateTime consoleDateTime);

        [OperationContract]
        Version GetWLANDriverVersion();

        [OperationContract]
        string CreateAndOpenTXTFile();

        [OperationContract]
        string ReadAndCloseTXTFile(string path);
    }
}
