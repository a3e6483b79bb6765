using System.ServiceModel;

namespace Utils.Wmi
{
    /// <summary>
    /// WMI queries run on the agent's machine; each returns one field as text.
    /// </summary>
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "Wmi")]
    public interface IWmi
    {
        [OperationContract]
        string GetFieldFromWMIQuery(string scope, string queryClassName, string searchCratiria, string expectedSearchCratiria, string fieldNameToReterive);

        [OperationContract]
        string GetWMIFreeQuery(string scope, string fullQueryString, string fieldNameToReterive);

        [OperationContract]
        string GetFieldFromWMIObjectCollection(string scope, string queryClassName, string searchCratiria, string expectedSearchCratiria, string fieldNameToReterive);

        [OperationContract]
        string FindVersionByFilePath(string filePath);
    }
}
