using System;
using System.ServiceModel;
using APSCommon.General;
using PetsPowerDataStructure;

namespace Utils.TxeInfo
{
    /// <summary>
    /// The agent's firmware information service: the Update* calls tell it which firmware,
    /// OS bits and platform the values that follow are read for.
    /// </summary>
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "TxeInfo")]
    public interface ITxeInfo
    {
        string BiosExtensionVersion { [OperationContract] get; }
        string FirmwareStatus { [OperationContract] get; }
        string FirmwareVersion { [OperationContract] get; }
        string NfcFwVersion { [OperationContract] get; }

        [OperationContract]
        void UpdateFirmwareVersion(Version version);

        [OperationContract]
        void UpdateOsBits(string osBits);

        [OperationContract]
        void UpdatePlatformID(string platformID);

        [OperationContract]
        void UpdatePlatformSize(PlatformSize platformSize);

        [OperationContract]
        void UpdatePlatformVersion(PlatformVersion platformVersion);
    }
}
