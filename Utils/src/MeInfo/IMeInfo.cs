using System.Collections.Generic;
using System.ServiceModel;
using Intel.Manageability;
using PowerDataStructure;
using PetsPowerDataStructure;
using Utils.TxeInfo;
using static lanmeNia.AMTHIMessages;
using static lanmeNia.FWUMessages;

namespace Utils.MeInfo
{
    /// <summary>
    /// The agent's ME information service (MEInfo output, HECI, power settings, devices).
    /// </summary>
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "MeInfo")]
    public interface IMeInfo : ITxeInfo
    {
        string AgentVersion { [OperationContract] get; }
        string LmsVersion { [OperationContract] get; }
        string UnsVersion { [OperationContract] get; }
        string WLANVersion { [OperationContract] get; }
        uint Sku { [OperationContract] get; }
        int DeviceNumber { [OperationContract] get; }
        List<uint> JEDECList { [OperationContract] get; }
        string WirelessMicroCodeMismatch { [OperationContract] get; }
        string WirelessMCodeConfigIDInstalled { [OperationContract] get; }
        string WirelessMCodeConfigIDRequired { [OperationContract] get; }
        string WirelessInFirmware { [OperationContract] get; }
        string WirelessInHardware { [OperationContract] get; }

        [OperationContract]
        int CheckBatteryCharge();

        [OperationContract]
        MEIResults GetProvisioningState(out ProvisioningState state);

        [OperationContract]
        GET_CONFIGURATION_INFO_RESPONSE GetConfigurationInfo();

        [OperationContract]
        GET_CONTROL_MODE_RESPONSE GetControlMode();

        [OperationContract]
        FWU_GET_INFO_MSG_REPLY GetInfoMsgReply();

        [OperationContract]
        string GetMEInfoLogWithCommand(string command);

        [OperationContract]
        uint GetMeTimeout(string userName, string password, string ip);

        [OperationContract]
        void SetMeTimeout(uint timeout, string userName, string password, string ip);

        [OperationContract]
        bool GetPlatformDevices(ref string message, string statusCodes);

        [OperationContract]
        LowPowerPolicy GetPowerSettingsConfiguration(out PowerSource powerSource, string platformName, PlatformType platformType);

        [OperationContract]
        bool GetStateAfterG3(uint registerValue, uint offset, uint bit);

        [OperationContract]
        bool GetValueFromMemory(uint registerValue, uint offset, uint bit);

        [OperationContract]
        void SetLinkPolicyAvailableInS0(ConnectionInfoEX connection);
    }
}
