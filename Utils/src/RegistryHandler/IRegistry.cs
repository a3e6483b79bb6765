using System.ServiceModel;

namespace Utils.RegistryHandler
{
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "Registry")]
    public interface IRegistry
    {
        [OperationContract]
        string GetValueFromRegistry(string entryPath, string key, out string errorMessage);

        [OperationContract]
        bool SetValueAtRegistry(string entryPath, string keyNameUnderEntry, object expectedValue, out string errorMessage);

        [OperationContract]
        bool SetValueAtRegistryWithValueKind(string entryPath, string keyNameUnderEntry, object expectedValue, string valueKind, out string errorMessage);

        [OperationContract]
        bool CheckIfEntryExistAtRegistry(string entryPath);
    }
}
