using System.ServiceModel;

namespace Utils
{
    /// <summary>
    /// OS power state changes on the agent's machine.
    /// </summary>
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "OsStateManager")]
    public interface IOsStateManager
    {
        [OperationContract]
        void S3();

        [OperationContract]
        void S4();

        [OperationContract]
        void S5();

        [OperationContract]
        void Reset();

        [OperationContract]
        void SwitchState(int stateX);

        [OperationContract]
        void setHostWakeOnLan(bool enable);

        [OperationContract]
        bool isSetWakeOnLanSucceed();
    }
}
