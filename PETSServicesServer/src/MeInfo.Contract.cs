using System;
using System.Collections.Generic;
using System.Linq;
using APSCommon.General;
using Intel.Manageability;
using PETSServicesCommon;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils.MeInfo;
using static lanmeNia.AMTHIMessages;
using static lanmeNia.FWUMessages;

namespace PETSServicesServer
{
    /// <summary>
    /// The ME information service as the console's WCF contracts (IMeInfo, ITxeInfo) ask it, answered
    /// by the same methods the gRPC service runs.
    /// </summary>
    public partial class MeInfo : IMeInfo
    {
        private static readonly EmptyRequest Empty = new EmptyRequest();
        private const string MCodeInstalledLabel = "Wireless Micro-code ID Installed:";
        private const string MCodeRequiredLabel = "Wireless Micro-code ID Required:";
        private const string WirelessFirmwareLabel = "Wireless in Firmware:";
        private const string WirelessHardwareLabel = "Wireless in Hardware:";

        string IMeInfo.AgentVersion => AgentVersion(Empty, null).Result.ParameterValue;
        string IMeInfo.LmsVersion => LmsVersion(Empty, null).Result.ParameterValue;
        string IMeInfo.UnsVersion => UnsVersion(Empty, null).Result.ParameterValue;
        string IMeInfo.WLANVersion => WLANVersion(Empty, null).Result.ParameterValue;
        uint IMeInfo.Sku => Convert.ToUInt32(Sku(Empty, null).Result.ParameterValue, 16);
        int IMeInfo.DeviceNumber => DeviceNumber(Empty, null).Result.ParameterValue;
        List<uint> IMeInfo.JEDECList => JEDECList(Empty, null).Result.ParameterValues.ToList();
        string IMeInfo.WirelessMicroCodeMismatch => WirelessMicroCodeMismatch(Empty, null).Result.ParameterValue;
        string IMeInfo.WirelessMCodeConfigIDInstalled => MeInfoField(MCodeInstalledLabel);
        string IMeInfo.WirelessMCodeConfigIDRequired => MeInfoField(MCodeRequiredLabel);
        string IMeInfo.WirelessInFirmware => MeInfoField(WirelessFirmwareLabel);
        string IMeInfo.WirelessInHardware => MeInfoField(WirelessHardwareLabel);
        string Utils.TxeInfo.ITxeInfo.BiosExtensionVersion => BiosExtensionVersion(Empty, null).Result.ParameterValue;
        string Utils.TxeInfo.ITxeInfo.FirmwareStatus => FirmwareStatus(Empty, null).Result.ParameterValue;
        string Utils.TxeInfo.ITxeInfo.FirmwareVersion => FirmwareVersion(Empty, null).Result.ParameterValue;
        string Utils.TxeInfo.ITxeInfo.NfcFwVersion => NfcFwVersion(Empty, null).Result.ParameterValue;

        int IMeInfo.CheckBatteryCharge() => CheckBatteryCharge(Empty, null).Result.ParameterValue;

        MEIResults IMeInfo.GetProvisioningState(out ProvisioningState state)
        {
            state = (ProvisioningState)GetProvisioningState(Empty, null).Result.State;
            return state == ProvisioningState.Unknown ? MEIResults.ERROR : MEIResults.SUCCESS;
        }

        GET_CONFIGURATION_INFO_RESPONSE IMeInfo.GetConfigurationInfo() => lanmeNia.HeciHostIF.GetConfigurationInfo();

        GET_CONTROL_MODE_RESPONSE IMeInfo.GetControlMode()
        {
            throw new NotSupportedException("The HECI host interface has no control-mode request");
        }

        FWU_GET_INFO_MSG_REPLY IMeInfo.GetInfoMsgReply() => lanmeNia.HeciHostIF.FWU_GetInfoMsgReply();

        uint IMeInfo.GetMeTimeout(string userName, string password, string ip) =>
            GetMeTimeout(new GetMeTimeoutRequest { Username = userName, Password = password, Ip = ip }, null).Result.ParamterValue;

        void IMeInfo.SetMeTimeout(uint timeout, string userName, string password, string ip) =>
            SetMeTimeout(new SetMeTimeoutRequest { Username = userName, Password = password, Ip = ip, Minutes = timeout }, null).Wait();

        bool IMeInfo.GetPlatformDevices(ref string message, string statusCodes)
        {
            var response = GetPlatformDevices(new StringParameter { ParameterValue = statusCodes ?? string.Empty }, null).Result;
            message = response.ResultMessage;
            return response.Result;
        }

        LowPowerPolicy IMeInfo.GetPowerSettingsConfiguration(out PowerSource powerSource, string platformName, PlatformType platformType)
        {
            var response = GetPowerSettingsConfiguration(new GetPowerSettingsConfigurationRequest { PlatformName = platformName ?? string.Empty, PlatformType = (int)platformType }, null).Result;
            powerSource = (PowerSource)response.PowerSource;
            return (LowPowerPolicy)response.LowPowerPolicy;
        }

        bool IMeInfo.GetStateAfterG3(uint registerValue, uint offset, uint bit) =>
            GetStateAfterG3(new GetRegisterRequest { RegisterValue = registerValue, Offset = offset, Bit = bit }, null).Result.ParameterValue;

        bool IMeInfo.GetValueFromMemory(uint registerValue, uint offset, uint bit) =>
            GetValueFromMemory(new GetRegisterRequest { RegisterValue = registerValue, Offset = offset, Bit = bit }, null).Result.ParameterValue;

        void IMeInfo.SetLinkPolicyAvailableInS0(ConnectionInfoEX connection)
        {
            IAMTInstance amt = AMTInstanceFactory.CreateEX(connection);
            if (amt.Config.Wireless.GetWiFiLinkPolicy() == HLAPI.Wireless.WiFiLinkPolicy.WifiLinkPolicyUnmanageLinkAvailableInS0)
            {
                amt.Config.Wireless.SetWiFiLinkPolicy(HLAPI.Wireless.WiFiLinkPolicy.WifiLinkPolicyLinkAvailableInS0);
            }
        }

        // The console hands null for a platform whose firmware version is not configured: the default generation.
        void Utils.TxeInfo.ITxeInfo.UpdateFirmwareVersion(Version version) => _fwVersion = version ?? new Version(DefaultMeVersion);

        void Utils.TxeInfo.ITxeInfo.UpdateOsBits(string osBits) =>
            UpdateOsBits(new StringParameter { ParameterValue = osBits ?? string.Empty }, null).Wait();

        void Utils.TxeInfo.ITxeInfo.UpdatePlatformSize(PlatformSize platformSize) =>
            UpdatePlatformSize(new Int32Parameter { ParameterValue = (int)platformSize }, null).Wait();

        /// <summary>
        /// MEInfo is chosen by firmware version, OS bits and platform size only; the platform ID and
        /// version do not change which tool or field is read.
        /// </summary>
        void Utils.TxeInfo.ITxeInfo.UpdatePlatformID(string platformID)
        {
        }

        void Utils.TxeInfo.ITxeInfo.UpdatePlatformVersion(PlatformVersion platformVersion)
        {
        }

        private string MeInfoField(string label) =>
            new Utils.ParseString().parseInfoOutput(MeInfoUtils.GetMeInfoField(label, MeInfoFullPath, _osBits64), label);
    }
}
