/*
 * Serves gRPC requests about the Intel ME and the platform it runs on. Most handlers run the
 * MEInfo tool through MeInfoUtils and pull out one labelled value with ParseString; the rest read
 * WMI, the services registry, PCI configuration space through lanmeNia, HECI messages, or connect
 * to AMT through Intel.Manageability with credentials from the request. Three fields on the
 * instance, _fwVersion, _osBits64 and _PlatformSize, choose which MEInfo binary runs and which
 * firmware version FWUpdate is built with. They change only through the constructors and the
 * UpdateFirmwareVersion, UpdateOsBits and UpdatePlatformSize handlers, so a client sets them first
 * and queries afterwards.
 */
using Google.Protobuf;
using Grpc.Core;
using Intel.Manageability;
using Intel.Manageability.PowerPackages;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;

namespace PETSServicesServer
{
    /// <summary>
    /// Provides methods to retrieve information about Intel ME.
    /// </summary>
    public partial class MeInfo : PETSServicesCommon.MeInfoService.MeInfoServiceBase
    {
        private static ILog _logger = LogManager.GetLogger(typeof(MeInfo));

        /// <summary>
        /// A number is appended to this label before parsing, so it has to match the "FW Status
        /// Register1:" to "FW Status Register6:" lines that GetFWStatus builds.
        /// </summary>
        private const string FirmwareStatusLabel = "FW Status Register";
        /// <summary>
        /// Each label here is passed twice: once to GetMeInfoField to fetch the MEInfo output and
        /// once to parseInfoOutput to find the value in it. The text must therefore match what
        /// MEInfo prints exactly, colon included.
        /// </summary>
        private const string STR_MEBxVersion = "MEBx Version:";
        private const string STR_MEIVersion = "MEI Driver Version:";
        private const string DefaultMeVersion = "9.0";
        private const string FWVersionLabel = "FW Version:";
        private const string STR_ConfigurationState = "Configuration state:";
        /// <summary>
        /// These three are matched against the configuration state only after it has been
        /// upper-cased, so MEInfo's casing does not matter.
        /// </summary>
        private const string STR_Completed = "COMPLETED";
        private const string STR_InProcess = "IN PROCESS";
        private const string STR_NotStarted = "NOT STARTED";
        private const string JEDECID1 = "SPI Flash ID 1:";
        private const string JEDECID2 = "SPI Flash ID 2:";

        /// <summary>
        /// The {0} placeholder takes a service name, for example "LMS", and gives that service's
        /// key under HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services.
        /// </summary>
        private const string ServicesRegKey = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\{0}\";
        private const string ServiceImagePathField = "ImagePath";
        private const string STR_LMS = "LMS";
        private const string NfcFwVersionLabel = "NFC FW Version:";
        private const string STR_FWCapabilities = "FW Capabilities:";
        private const string MCodeMismatchLabel = "Wireless Micro-code Mismatch:";
        /// <summary>
        /// MeInfo Driver Version string for the Intel stack
        /// </summary>
        private const string WLANDriverVersion = "Wireless Driver Version:";

        /// <summary>
        /// Holds the ME firmware version that feeds the MEInfo binary path and every Utils.FWUpdate
        /// this class creates. UpdateFirmwareVersion replaces it.
        /// </summary>
        protected Version _fwVersion;

        /// <summary>
        /// Feeds MeInfoFullPath and is passed on every MEInfo run. It starts as false, and
        /// UpdateOsBits is the only code here that changes it.
        /// </summary>
        protected bool _osBits64;
        /// <summary>
        /// Starts as Large, and UpdatePlatformSize is the only code here that changes it. Together
        /// with _fwVersion and _osBits64 it decides which MEInfo binary gets picked.
        /// </summary>
        private PetsPowerDataStructure.PlatformSize _PlatformSize = PetsPowerDataStructure.PlatformSize.Large;
        private readonly string _meInfoPath;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MeInfo()
        {
            _meInfoPath = AppDomain.CurrentDomain.BaseDirectory + @"Extensions\Bin\MEInfo\";
            // With no version supplied, the MEInfo path and FWUpdate are resolved for "9.0" until
            // a client calls UpdateFirmwareVersion.
            _fwVersion = new Version(DefaultMeVersion);
        }

        /// <summary>
        /// Constructor with ME fw version as parameter.
        /// </summary>
        /// <param name="version"></param>
        public MeInfo(string version)
        {
            _meInfoPath = AppDomain.CurrentDomain.BaseDirectory + @"Extensions\Bin\MEInfo\";
            // System.Version throws when the string is not in major.minor[.build[.revision]] form.
            // So "16" fails here while "16.1" or "16.1.25" works.
            _fwVersion = new Version(version);
        }
        /// <summary>
        /// gRPC Server Method for Get Agent Version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> AgentVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            return Task.FromResult(new PETSServicesCommon.StringParameter
            {
                ParameterValue = Utils.AssemblyVersions.GetVersion()
            });
        }
        /// <summary>
        /// gRPC Server Method for Get BIOS MEBx Version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> BiosExtensionVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var parameter = new PETSServicesCommon.StringParameter();
            if (_logger.IsDebugEnabled) { _logger.Debug("--> BIOS Version()"); }
            var parser = new Utils.ParseString();
            // GetMeInfoField runs MEInfo from the currently resolved path, and parseInfoOutput
            // then takes the text after the label. A version change made earlier through
            // UpdateFirmwareVersion therefore changes which binary answers.
            parameter.ParameterValue = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(STR_MEBxVersion, MeInfoFullPath, _osBits64), STR_MEBxVersion);
            if (_logger.IsDebugEnabled) { _logger.DebugFormat("<-- BIOS Version() = {0}", parameter.ParameterValue); }
            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Get MEI Driver Version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> MeiVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var parameter = new PETSServicesCommon.StringParameter();
            _logger.Debug("--> MEI Driver Version");
            var parser = new Utils.ParseString();
            parameter.ParameterValue = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(STR_MEIVersion, MeInfoFullPath, _osBits64), STR_MEIVersion);

            _logger.DebugFormat("<-- MEI Driver Version: = {0}", parameter.ParameterValue);
            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Check Battery Charge
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.Int32Parameter> CheckBatteryCharge(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.Int32Parameter resultParam = new PETSServicesCommon.Int32Parameter();
            // A result of -1 means no charge value is available. It stays -1 when WMI returns no
            // Win32_Battery instance at all.
            resultParam.ParameterValue = -1; // not available
            using (var searcher = new ManagementObjectSearcher("root\\CIMV2",
            "select * from Win32_Battery"))
            {
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    // A charge is reported only when the battery entry carries a DesignVoltage.
                    // The estimated percentage, for example 85, is then copied through
                    // Convert.ToInt16.
                    if (queryObj["DesignVoltage"] != null)
                    {
                        // Every battery instance overwrites the result, so with several batteries
                        // the one enumerated last decides the value.
                        resultParam.ParameterValue = Convert.ToInt16(queryObj["EstimatedChargeRemaining"]);
                    }
                    else
                    {
                        resultParam.ParameterValue = -1; // not available
                    }
                }
                return Task.FromResult(resultParam);
            }
        }
        /// <summary>
        /// gRPC Server Method for Get Device Number
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.Int32Parameter> DeviceNumber(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.Int32Parameter resultParam = new PETSServicesCommon.Int32Parameter();
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            // DriveInfo.GetDrives lists every logical drive letter, including removable, optical
            // and network drives and drives that are not ready, and all of them count here.
            resultParam.ParameterValue = allDrives.Length;
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Get Firmware Status
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> FirmwareStatus(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.StringParameter parameter = new PETSServicesCommon.StringParameter();
            Utils.ParseString parser = new Utils.ParseString();
            var meInfoReg = GetFWStatus();
            _logger.Info($"fwStatus: {meInfoReg}");
            StringBuilder fieldValueBuilder = new StringBuilder();
            int fieldNum = 1;
            // GetFWStatus returns lines such as "FW Status Register1: 0x...". The parser is asked
            // for "FW Status Register1", then "FW Status Register2", and so on.
            string fieldValue = parser.parseInfoOutput(meInfoReg, FirmwareStatusLabel + fieldNum);

            // The loop stops at the first register whose value parses as empty or "N/A".
            // GetFWStatus builds six lines, so at most six are read; when GetFWStatus returned an
            // empty string, the loop stops at whatever the parser makes of that.
            while (!string.IsNullOrEmpty(fieldValue) && fieldValue != "N/A")
            {
                // Each register becomes one output line starting "FWSTS" and its number, with the
                // parsed value added straight after the number and no separator.
                fieldValueBuilder.AppendFormat("FWSTS{0}{1}\n", fieldNum, fieldValue);
                fieldNum++;
                fieldValue = parser.parseInfoOutput(meInfoReg, FirmwareStatusLabel + fieldNum);
            }

            parameter.ParameterValue = fieldValueBuilder.ToString();
            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Get IntelMe Firmware version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> FirmwareVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var parameter = new PETSServicesCommon.StringParameter();

            var parser = new Utils.ParseString();
            parameter.ParameterValue = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(FWVersionLabel, MeInfoFullPath, _osBits64), FWVersionLabel);
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("--> FirmwareVersion()");
                _logger.DebugFormat("MeInfoFullPath: {0},_osBits64:{1}", MeInfoFullPath, _osBits64);
                _logger.DebugFormat("<-- FirmwareVersion() = {0}", parameter.ParameterValue);
            }
            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Get FWU Info Message Reply
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.GetInfoResponse> GetInfoMsgReply(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.GetInfoResponse response = new PETSServicesCommon.GetInfoResponse();
            // Sends the FWU get-info request over HECI and returns the reply structure. Its fields
            // are then copied one by one into the protobuf response.
            lanmeNia.FWUMessages.FWU_GET_INFO_MSG_REPLY info = lanmeNia.HeciHostIF.FWU_GetInfoMsgReply();
            PETSServicesCommon.MEBxVersion version = new PETSServicesCommon.MEBxVersion();
            version.Build = info.MEBxVersion.Build;
            version.Hotfix = info.MEBxVersion.Hotfix;
            version.Major = info.MEBxVersion.Major;
            version.Minor = info.MEBxVersion.Minor;

            /*Send response to client*/
            response.BiosBootState = info.BiosBootState;
            // ByteString.CopyFrom copies the bytes, so the response does not share the BIOS
            // version array with the HECI reply.
            response.BiosVersion = ByteString.CopyFrom(info.BiosVersion);
            response.Fields = info.Fields;
            response.FlashOverridePolicy = info.FlashOverridePolicy;
            response.MangeabilityMode = info.MangeabilityMode;
            response.MbexVersion = version;
            response.MessageType = info.MessageType;
            response.Status = info.Status;

            return Task.FromResult(response);
        }
        /// <summary>
        /// gRPC Server Method for Get ME Info Label Value
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> GetMEInfoLabelValue(PETSServicesCommon.GetMEInfoLabelValueRequest request, ServerCallContext context)
        {
            PETSServicesCommon.StringParameter parameter = new PETSServicesCommon.StringParameter();
            Utils.ParseString parser = new Utils.ParseString();

            // The client chooses both the MEInfo arguments and the label. The raw output of that
            // run is parsed for the requested label only.
            string meInfoReg = GetMEInfoLogWithCommand(request.Command);

            parameter.ParameterValue = parser.parseInfoOutput(meInfoReg, request.Label);


            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Get MeInfo Log
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> GetMEInfoLog(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var resultParam = new PETSServicesCommon.StringParameter();
            if (_logger.IsDebugEnabled) { _logger.Debug("--> Running MEInfo"); }
            _logger.DebugFormat("MeInfoFullPath {0}", MeInfoFullPath);
            // This runs MEInfo with no arguments and the same 4000 value that
            // GetMEInfoLogWithCommand passes, and the whole output goes back to the client
            // unparsed.
            resultParam.ParameterValue = Utils.MeInfo.MeInfoUtils.runMeInfoExecutable(MeInfoFullPath, "", _osBits64, 4000);
            if (_logger.IsDebugEnabled) { _logger.DebugFormat("<-- GET MeInfo Log = {0}", resultParam); }
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Get MeTimeout
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.Uint32Parameter> GetMeTimeout(PETSServicesCommon.GetMeTimeoutRequest request, ServerCallContext context)
        {
            PETSServicesCommon.Uint32Parameter timeout = new PETSServicesCommon.Uint32Parameter();
            // The AMT connection below depends on the LMS service, so the handler makes sure LMS
            // is running before it connects.
            using (ServiceController sc = new ServiceController("lms"))
            {
                bool LMSStatus = (sc.Status == ServiceControllerStatus.Running);
                if (!LMSStatus)
                {
                    // If LMS was stopped, it is started and the handler waits up to 100 seconds
                    // for Running. ServiceController.WaitForStatus throws a
                    // System.ServiceProcess.TimeoutException when that time runs out, and the
                    // exception ends the call.
                    sc.Start();
                    TimeSpan timeSpan = new TimeSpan(0, 0, 100);
                    sc.WaitForStatus(ServiceControllerStatus.Running, timeSpan);
                    LMSStatus = (sc.Status == ServiceControllerStatus.Running);
                }

                if (LMSStatus)
                {
                    // Connects to AMT with the IP, user name and password taken from the request.
                    // The inactivity timeout is read from the current power package.
                    IAMTInstance amt = AMTInstanceFactory.CreateEX(new Intel.Manageability.ConnectionInfoEX(request.Ip, request.Username, request.Password));
                    LegacyPowerPackageDetails legacyPowerDetails = amt.PowerPackages.GetPowerPackage();
                    timeout.ParamterValue = legacyPowerDetails.InactivityTimeout;
                }
                else
                {
                    // An exception thrown here ends the gRPC call, and the client receives an
                    // error instead of a timeout value.
                    throw new Exception("LMS service is not running");
                }
                return Task.FromResult(timeout);
            }
        }
        /// <summary>
        /// gRPC Server Method for Get platform devices
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.GetPlatformDevicesResponse> GetPlatformDevicesWCOS(PETSServicesCommon.StringParameter request, ServerCallContext context)
        {
            PETSServicesCommon.GetPlatformDevicesResponse resultParam = new PETSServicesCommon.GetPlatformDevicesResponse();

            var skipStatusCode = request.ParameterValue;
            // Lists problem devices by running pnputil through the PowerShell helper, which
            // returns the command's output and its error stream separately.
            var returnValue = Utils.PowerShellUtil.RunCommandWCOS($" -COMMAND \"pnputil /enum-devices /problem\"", -1, out string output, out string errorData);

            // The run counts as good only when the helper reports success and nothing was written
            // to the error stream.
            if (returnValue && string.IsNullOrEmpty(errorData)) //Run WCOS succeeds
            {
                var devices = Utils.WCOSDevicesUtil.GetDevicesInfo(output);

                #region foreach
                StringBuilder messageBuilder = new StringBuilder();

                
				foreach (var device in devices)
                {
                    // Every device goes through the same filter as the WMI variant, so a skip list
                    // like "10,28" behaves the same in both handlers.
                    var hasPlatformDevices = CheckDeviceStatus(skipStatusCode, device.ProblemCode, device.DeviceDescription, out string message);
                    if (hasPlatformDevices)
                    {
                        messageBuilder.Append(message);
                        // Result stays false until at least one device passes the filter, and
                        // later devices never set it back.
                        resultParam.Result = hasPlatformDevices;
                    }
                }
                resultParam.ResultMessage = messageBuilder.ToString();
                #endregion
            }
            else //Run WCOS fail
            {
                // A failed pnputil run is reported as Result true with the error text, so the
                // caller treats it the same way as a problem device.
                resultParam.Result = true;
                resultParam.ResultMessage = errorData;
            }
            return Task.FromResult(resultParam);

        }
        
        /// <summary>
        /// gRPC Server Method for Get platform devices - currently only Windows WMI is supported
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.GetPlatformDevicesResponse> GetPlatformDevices(PETSServicesCommon.StringParameter request, ServerCallContext context)
        {
            PETSServicesCommon.GetPlatformDevicesResponse resultParam = new PETSServicesCommon.GetPlatformDevicesResponse();

            var skipStatusCode = request.ParameterValue;

            StringBuilder messageBuilder = new StringBuilder();

            string message;
            // The WMI query already leaves out devices whose ConfigManagerErrorCode is 0, so every
            // entity returned here has some error code.
            using (var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode <> 0"))
            {
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    var name = Convert.ToString(queryObj["Name"]);
                    var code = Convert.ToInt32(queryObj["ConfigManagerErrorCode"]);
                    var status = Convert.ToString(queryObj["Status"]);

                    // Null WMI properties come out of Convert as an empty name or code 0.
                    // CheckDeviceStatus then labels an empty name "Unknown Device".
                    var hasPlatformDevices = CheckDeviceStatus(skipStatusCode, code, name, out message);
                    if (hasPlatformDevices)
                    {
                        messageBuilder.Append(message);
                        // Any device that passes the skip filter sets Result to true. With no such
                        // devices, Result stays false and the message is empty.
                        resultParam.Result = hasPlatformDevices;
                    }
                }
            }

            resultParam.ResultMessage = messageBuilder.ToString();
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Get Main Power settings
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.GetPowerSettingsConfigurationResponse> GetPowerSettingsConfiguration(PETSServicesCommon.GetPowerSettingsConfigurationRequest request, ServerCallContext context)
        {
            PETSServicesCommon.GetPowerSettingsConfigurationResponse response = new PETSServicesCommon.GetPowerSettingsConfigurationResponse();

            PowerDataStructure.PowerSource powerSource = PowerDataStructure.PowerSource.NA;
            // The SUTInfoEntity constructor also reports a power source through its out parameter.
            // GetPowerSettings overwrites that value on the next line, and the second value is the
            // one returned.
            Utils.MeInfo.SUTInfoEntity sutInfoEntity = new Utils.MeInfo.SUTInfoEntity(out powerSource);

            // The platform type arrives as an int from the request and is cast to the enum without
            // any range check.
            var lowPowerPolicy = sutInfoEntity.GetPowerSettings(out powerSource, request.PlatformName, (PowerDataStructure.PlatformType)request.PlatformType);

            response.PowerSource = (int)powerSource;
            response.LowPowerPolicy = (int)lowPowerPolicy;

            return Task.FromResult(response);
        }
        /// <summary>
        /// gRPC Server Method for Get Provisioning State
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.GetProvisioningStateResponse> GetProvisioningState(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.GetProvisioningStateResponse resultParam = new PETSServicesCommon.GetProvisioningStateResponse();

            if (_logger.IsDebugEnabled) _logger.Debug("--> GetProvisioningState()");

            var parser = new Utils.ParseString();

            // Upper-casing makes, for example, "Completed" match STR_Completed. The upper-cased
            // text is also returned to the client as Result.
            string provisioningState = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(STR_ConfigurationState, MeInfoFullPath, _osBits64), STR_ConfigurationState).ToUpper();

            Utils.MeInfo.ProvisioningState state;
            // Any other text, including an empty value, maps to ProvisioningState.Unknown. The raw
            // text is still returned next to the numeric state.
            switch (provisioningState)
            {
                case STR_NotStarted:
                    state = Utils.MeInfo.ProvisioningState.NotStarted;
                    break;
                case STR_InProcess:
                    state = Utils.MeInfo.ProvisioningState.InProcess;
                    break;
                case STR_Completed:
                    state = Utils.MeInfo.ProvisioningState.Completed;
                    break;
                default:
                    state = Utils.MeInfo.ProvisioningState.Unknown;
                    break;
            }

            if (_logger.IsDebugEnabled) _logger.DebugFormat("<-- GetProvisioningState() = {0}", provisioningState);

            resultParam.State = (int)state;
            resultParam.Result = provisioningState;
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Get State After G3
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.BooleanParameter> GetStateAfterG3(PETSServicesCommon.GetRegisterRequest request, ServerCallContext context)
        {
            _logger.Info("GetStateAfterG3 Start");
            PETSServicesCommon.BooleanParameter resultParam = new PETSServicesCommon.BooleanParameter();

            Utils.MeInfo.SUTInfoEntity sutInfoEntity = new Utils.MeInfo.SUTInfoEntity();
            // Reads the requested bit from the given register and offset and returns it as a
            // boolean. GetValueFromMemory makes the same call and differs only in logging.
            resultParam.ParameterValue = sutInfoEntity.ReadFromMemory(request.RegisterValue, request.Offset, request.Bit);

            _logger.Info("GetStateAfterG3 End");
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Get Value From Memory
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.BooleanParameter> GetValueFromMemory(PETSServicesCommon.GetRegisterRequest request, ServerCallContext context)
        {
            PETSServicesCommon.BooleanParameter resultParam = new PETSServicesCommon.BooleanParameter();

            Utils.MeInfo.SUTInfoEntity sutInfoEntity = new Utils.MeInfo.SUTInfoEntity();
            resultParam.ParameterValue = sutInfoEntity.ReadFromMemory(request.RegisterValue, request.Offset, request.Bit);

            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method For Get JEDEC List
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.UintListParameter> JEDECList(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.UintListParameter resultParam = new PETSServicesCommon.UintListParameter();
            var parser = new Utils.ParseString();
            List<uint> tempValues = new List<uint>();
            try
            {
                string JEDECID_1_Hex = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(JEDECID1, MeInfoFullPath, _osBits64), JEDECID1);
                string JEDECID_2_Hex = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(JEDECID2, MeInfoFullPath, _osBits64), JEDECID2);

                _logger.Info($"JEDECID_1_Hex: {JEDECID_1_Hex}");
                _logger.Info($"JEDECID_2_Hex: {JEDECID_2_Hex}");

                // Values of "Unknown", "0", an empty string or "N/A" mean that flash ID is absent,
                // so fewer than two IDs can be returned.
                if (!JEDECID_1_Hex.Equals("Unknown") && !JEDECID_1_Hex.Equals("0") && !JEDECID_1_Hex.Equals("") && !JEDECID_1_Hex.Equals("N/A"))
                {
                    // The ID is parsed as hex into a signed int and then converted. For example
                    // "1F" gives 31, but an ID above 7FFFFFFF parses as negative, Convert.ToUInt32
                    // throws OverflowException, and the catch below takes over.
                    var JEDECID1Val = Convert.ToUInt32(int.Parse(JEDECID_1_Hex, NumberStyles.HexNumber));
                    tempValues.Add(JEDECID1Val);
                }
                if (!JEDECID_2_Hex.Equals("Unknown") && !JEDECID_2_Hex.Equals("0") && !JEDECID_2_Hex.Equals("") && !JEDECID_2_Hex.Equals("N/A"))
                {
                    var JEDECID2Val = Convert.ToUInt32(int.Parse(JEDECID_2_Hex, NumberStyles.HexNumber));
                    tempValues.Add(JEDECID2Val);
                }

                // The list is added only after both IDs are handled. Any exception before this
                // point leaves the response with no IDs, even if the first one parsed.
                resultParam.ParameterValues.Add(tempValues);
            }
            catch (Exception exp)
            {
                // Errors are logged and the handler still returns normally, so a client sees an
                // empty list rather than a failure.
                _logger.Error("Call to JEDECList under MeInfo Service fail", exp);
            }

            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Get LMS versión
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> LmsVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.StringParameter resultParam = new PETSServicesCommon.StringParameter();

            if (_logger.IsDebugEnabled) _logger.Debug("--> GET LmsVersion");
            // Reads the LMS executable's path from its services registry key and returns the file
            // version of that binary. Any exception on the way, such as a missing key, ends the
            // call.
            var fvi = GetServiceExeInformation(STR_LMS);
            if (_logger.IsDebugEnabled) _logger.DebugFormat("<-- GET LmsVersion = {0}", fvi.FileVersion);

            resultParam.ParameterValue = fvi.FileVersion;
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Get NFC version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> NfcFwVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var parameter = new PETSServicesCommon.StringParameter();

            if (_logger.IsDebugEnabled) { _logger.Debug("--> NFC FW Version"); }
            var parser = new Utils.ParseString();
            parameter.ParameterValue = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(NfcFwVersionLabel, MeInfoFullPath, _osBits64), NfcFwVersionLabel);

            if (_logger.IsDebugEnabled) { _logger.DebugFormat("<-- NFC FW Version = {0}", parameter.ParameterValue); }
            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Save the Current Image To File with FWUpdate
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.EmptyResponse> SaveCurrentImageToFile(PETSServicesCommon.StringParameter request, ServerCallContext context)
        {
            // The updater gets the firmware version held now, so UpdateFirmwareVersion has to come
            // first if it is going to affect how the image is saved.
            Utils.FWUpdate fwMngr = new Utils.FWUpdate(_fwVersion);
            fwMngr.SaveImageWithFWUpdate(request.ParameterValue);
            return Task.FromResult(new PETSServicesCommon.EmptyResponse());
        }
        /// <summary>
        /// gRPC Server Method for Get FW version of the firmware file.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> GetFWVersionOfImageFile(PETSServicesCommon.StringParameter request, ServerCallContext context)
        {
            _logger.Info("GetFWVersionOfImageFile Start");
            PETSServicesCommon.StringParameter resultParam = new PETSServicesCommon.StringParameter();
            try
            {
                Utils.FWUpdate fwMngr = new Utils.FWUpdate(_fwVersion);
                // On failure the error is only logged, and the response keeps the protobuf
                // default, an empty string.
                resultParam.ParameterValue = fwMngr.GetFWVersionOfImageFile(request.ParameterValue);
            }
            catch (Exception ex)
            {
                _logger.Error("GetFWVersionOfImageFile Fail", ex);
            }

            _logger.Info("GetFWVersionOfImageFile End");
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for FW Update with FWUpdate
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.EmptyResponse> FWUpdate(PETSServicesCommon.StringParameter request, ServerCallContext context)
        {
            Utils.FWUpdate fwMngr = new Utils.FWUpdate(_fwVersion);
            // Uses the current _fwVersion, like SaveCurrentImageToFile. Exceptions from the update
            // are not caught here.
            fwMngr.FWUpdateWithFWUpdate(request.ParameterValue);
            return Task.FromResult(new PETSServicesCommon.EmptyResponse());
        }
        /// <summary>
        /// gRPC Server Method for set the WiFi policy to "ME_WIFI_PLCY_LINK_CTRL_LINK_AVAILABLE_IN_S0" if the policy is "ME_WIFI_PLCY_LINK_CTRL_UNMANAGE_LINK_AVAILABLE_IN_S0"
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.EmptyResponse> SetLinkPolicyAvailableInS0(PETSServicesCommon.ConnectionInfoEXRequest request, ServerCallContext context)
        {
            IAMTInstance amt = AMTInstanceFactory.CreateEX(CreateConnectionInfoEX(request));
            // The policy changes only when the current one is the unmanaged available-in-S0 value.
            // Every other policy is left as it is.
            if (amt.Config.Wireless.GetWiFiLinkPolicy() == HLAPI.Wireless.WiFiLinkPolicy.WifiLinkPolicyUnmanageLinkAvailableInS0)
            {
                amt.Config.Wireless.SetWiFiLinkPolicy(HLAPI.Wireless.WiFiLinkPolicy.WifiLinkPolicyLinkAvailableInS0);
            }

            return Task.FromResult(new PETSServicesCommon.EmptyResponse());
        }
        /// <summary>
        /// gRPC Server Method for Set MeTimeout
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.EmptyResponse> SetMeTimeout(PETSServicesCommon.SetMeTimeoutRequest request, ServerCallContext context)
        {
            using (ServiceController sc = new ServiceController("lms"))
            {
                bool LMSStatus = (sc.Status == ServiceControllerStatus.Running);
                if (!LMSStatus)
                {
                    // The same LMS start-and-wait step as in GetMeTimeout, with the same
                    // 100-second limit and the same exception when the limit is reached.
                    sc.Start();
                    TimeSpan timeSpan = new TimeSpan(0, 0, 100);
                    sc.WaitForStatus(ServiceControllerStatus.Running, timeSpan);
                    LMSStatus = (sc.Status == ServiceControllerStatus.Running);
                }

                if (LMSStatus)
                {
                    IAMTInstance amt = AMTInstanceFactory.CreateEX(new Intel.Manageability.ConnectionInfoEX(request.Ip, request.Username, request.Password));
                    LegacyPowerPackageDetails legacyPowerDetails = amt.PowerPackages.GetPowerPackage();
                    // The current package is converted into the settable enum by its name.
                    // Enum.Parse throws ArgumentException if that name is missing from
                    // SupportedSetPowerPackage.
                    SupportedSetPowerPackage powerPackage = (SupportedSetPowerPackage)Enum.Parse(typeof(SupportedSetPowerPackage), legacyPowerDetails.PowerPackage.ToString());
                    // Builds new details with the requested minutes and the package already in
                    // use, so only the timeout changes.
                    PowerPackageDetails powerDetails = new PowerPackageDetails(request.Minutes, powerPackage);
                    amt.PowerPackages.SetPowerPackage(powerDetails);

                }
                else
                {
                    throw new Exception("LMS service is not running");
                }

            }

            return Task.FromResult(new PETSServicesCommon.EmptyResponse());
        }
        /// <summary>
        /// gRPC Server Method for Get Sku
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> Sku(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var parameter = new PETSServicesCommon.StringParameter();

            if (_logger.IsDebugEnabled) { _logger.Debug("--> Sku"); }
            var parser = new Utils.ParseString();
            // The SKU is read from the firmware capabilities line that MEInfo prints.
            parameter.ParameterValue = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(STR_FWCapabilities, MeInfoFullPath, _osBits64), STR_FWCapabilities);

            if (_logger.IsDebugEnabled) { _logger.DebugFormat("<-- Sku = {0}", parameter.ParameterValue); }

            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Get UNS version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> UnsVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.StringParameter resultParam = new PETSServicesCommon.StringParameter();

            try
            {
                if (_logger.IsDebugEnabled) _logger.Debug("--> GET UnsVersion");
                // Same registry and file-version lookup as LmsVersion, but here failures are
                // caught and logged and the response keeps an empty version.
                var fvi = GetServiceExeInformation("UNS");
                if (_logger.IsDebugEnabled) _logger.DebugFormat("<-- GET UnsVersion = {0}", fvi.FileVersion);

                resultParam.ParameterValue = fvi.FileVersion;
            }
            catch (Exception e)
            {
                if (_logger.IsErrorEnabled)
                {
                    _logger.ErrorFormat("Error: {0}, {1}", e.Message, e.Source);

                    if (_logger.IsDebugEnabled)
                    {
                        _logger.DebugFormat("StackTrace: {0}", e.StackTrace);
                    }
                }
            }
            return Task.FromResult(resultParam);
        }
        /// <summary>
        /// gRPC Server Method for Update firmware version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.EmptyResponse> UpdateFirmwareVersion(PETSServicesCommon.StringParameter request, ServerCallContext context)
        {
            // Replaces the version that later MEInfo path lookups and FWUpdate instances use. A
            // string that System.Version cannot parse throws, and the old version stays.
            _fwVersion = new Version(request.ParameterValue);
            _logger.DebugFormat("_fwVersion: {0}", _fwVersion);
            return Task.FromResult(new PETSServicesCommon.EmptyResponse());

        }
        /// <summary>
        /// gRPC Server Method for Update OS bits
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.EmptyResponse> UpdateOsBits(PETSServicesCommon.StringParameter request, ServerCallContext context)
        {
            // Any value containing "64", for example "x64" or "64-bit", sets the flag to true. Any
            // other value leaves the flag unchanged.
            if (request.ParameterValue.Contains("64"))
            {
                _osBits64 = true;
            }
            _logger.DebugFormat("_osBits64: {0}", _osBits64);

            return Task.FromResult(new PETSServicesCommon.EmptyResponse());
        }
        /// <summary>
        /// gRPC Server Method for Update Platform Size
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.EmptyResponse> UpdatePlatformSize(PETSServicesCommon.Int32Parameter request, ServerCallContext context)
        {
            // The int is cast straight to the enum with no range check, and the next MEInfo path
            // lookup uses it.
            _PlatformSize = (PetsPowerDataStructure.PlatformSize)request.ParameterValue;
            _logger.DebugFormat("_PlatformSize: {0}", _PlatformSize);
            return Task.FromResult(new PETSServicesCommon.EmptyResponse());
        }
        /// <summary>
        /// gRPC Server Method for Get Wireless Micro-Code mismatch
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> WirelessMicroCodeMismatch(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var parameter = new PETSServicesCommon.StringParameter();
            var parser = new Utils.ParseString();
            parameter.ParameterValue = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(MCodeMismatchLabel, MeInfoFullPath, _osBits64), MCodeMismatchLabel);
            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for Get WLAN version
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.StringParameter> WLANVersion(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            var parameter = new PETSServicesCommon.StringParameter();

            if (_logger.IsDebugEnabled) _logger.Debug("--> GET WLANVersion");
            var parser = new Utils.ParseString();
            parameter.ParameterValue = parser.parseInfoOutput(Utils.MeInfo.MeInfoUtils.GetMeInfoField(WLANDriverVersion, MeInfoFullPath, _osBits64), WLANDriverVersion);

            if (_logger.IsDebugEnabled) _logger.DebugFormat("<-- GET WLANVersion = {0}", parameter.ParameterValue);
            return Task.FromResult(parameter);
        }
        /// <summary>
        /// gRPC Server Method for GET_CONFIGURATION_INFO_REQUEST
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<PETSServicesCommon.GetConfigurationInfoResponse> GetConfigurationInfo(PETSServicesCommon.EmptyRequest request, ServerCallContext context)
        {
            PETSServicesCommon.GetConfigurationInfoResponse resultParam = new PETSServicesCommon.GetConfigurationInfoResponse();

            // Sends the configuration-info request over HECI. Only its status, cast to int, and
            // its provisioning state are passed back.
            lanmeNia.AMTHIMessages.GET_CONFIGURATION_INFO_RESPONSE getConfigurationInfoResponse = lanmeNia.HeciHostIF.GetConfigurationInfo();

            resultParam.Status = (int)getConfigurationInfoResponse.Status;
            resultParam.ProvisioningState = getConfigurationInfoResponse.ProvisioningState;

            return Task.FromResult(resultParam);
        }
        private string GetFWStatus()
        {
            _logger.Info("GetFWStatus Start");
            bool isInitialized = false;
            // These are byte offsets in PCI configuration space. Read takes a 32-bit register
            // index as its last argument, so each offset is divided by four, for example 0x48 / 4
            // = 18.
            uint FWSTS1Reg = 0x40;
            // FWSTS1 + 4 * 2
            uint FWSTS2Reg = 0x48;
            // FWSTS1 + 4 * 8
            uint FWSTS3Reg = 0x60;
            // FWSTS1 + 4 * 9
            uint FWSTS4Reg = 0x64;
            // FWSTS1 + 4 * 10
            uint FWSTS5Reg = 0x68;
            // FWSTS1 + 4 * 11
            uint FWSTS6Reg = 0x6C;

            string fwStatus = string.Empty;

            try
            {
                // The result is remembered so that the finally block calls ExitOs only when
                // Initialize succeeded, including when a read below throws.
                isInitialized = lanmeNia.NalwinWrapper.Initialize();

                // All six reads use the same first three arguments and differ only in the register
                // index.
                uint FWSTS1 = lanmeNia.PciConfigSpace.Read(0u, 22u,
                0u, FWSTS1Reg / 4u);

                uint FWSTS2 = lanmeNia.PciConfigSpace.Read(0u, 22u,
                0u, FWSTS2Reg / 4u);

                uint FWSTS3 = lanmeNia.PciConfigSpace.Read(0u, 22u,
                0u, FWSTS3Reg / 4u);

                uint FWSTS4 = lanmeNia.PciConfigSpace.Read(0u, 22u,
                0u, FWSTS4Reg / 4u);

                uint FWSTS5 = lanmeNia.PciConfigSpace.Read(0u, 22u,
                0u, FWSTS5Reg / 4u);

                uint FWSTS6 = lanmeNia.PciConfigSpace.Read(0u, 22u,
                 0u, FWSTS6Reg / 4u);

                // Each register is written as eight uppercase hex digits, for example "FW Status
                // Register1: 0x00000A45". This is the text FirmwareStatus parses by label.
                fwStatus = $"FW Status Register1: 0x{FWSTS1:X8}\n" +
                    $"FW Status Register2: 0x{FWSTS2:X8}\n" +
                    $"FW Status Register3: 0x{FWSTS3:X8}\n" +
                    $"FW Status Register4: 0x{FWSTS4:X8}\n" +
                    $"FW Status Register5: 0x{FWSTS5:X8}\n" +
                    $"FW Status Register6: 0x{FWSTS6:X8}\n";
            }
            catch (Exception ex)
            {
                // A failed read makes the method return an empty string. The failure is logged at
                // debug level only.
                _logger.DebugFormat("Trying to get FWSTS: {0}", ex.Message);
                fwStatus = string.Empty;
            }
            finally
            {
                if (isInitialized)
                {
                    NALWIN.Initialization.ExitOs();
                }
            }
            _logger.Info("GetFWStatus Ends");
            return fwStatus;
        }
        /// <summary>
        /// Returns the full path of the MEInfo binary based on the operating system (32/64), ME firmware version and platform size
        /// </summary>
        private string MeInfoFullPath => Utils.MeInfo.MeInfoUtils.getMeInfoFullPath(_fwVersion, _osBits64, _PlatformSize);
        /// <summary>
        /// Runs the MEInfo binary chosen from _fwVersion, _osBits64 and _PlatformSize at the time
        /// of the call, with the given arguments, and returns its raw output.
        /// </summary>
        public string GetMEInfoLogWithCommand( string command)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug("--> Running MEInfo"); }
            _logger.DebugFormat("MeInfoFullPath {0}", MeInfoFullPath);
            string resultParam = Utils.MeInfo.MeInfoUtils.runMeInfoExecutable(MeInfoFullPath, command, _osBits64, 4000);
            if (_logger.IsDebugEnabled) { _logger.DebugFormat("<-- GET MeInfo Log = {0}", resultParam); }
            return resultParam;
        }
        private string GetDeviceStatusDescription(int code)
        {
            // Looks up the first entry in the shared status-code table with this code. Codes
            // missing from the table give an empty string, and the caller then leaves the text
            // description out of its message.
            var status = Utils.DataStruct.PlatformDevicesStatusCode.Instance.StatusCodes.Where(r => r.Code == code).FirstOrDefault();

            if (status != null)
            {
                return status.Description;
            }

            return string.Empty;
        }
        /// <summary>
        /// Returns the version information for the requested service.
        /// </summary>
        /// <param name="serviceName">Name of the service which where the information is required.</param>
        /// <returns>Returns information about the Service.</returns>
        private static FileVersionInfo GetServiceExeInformation(string serviceName)
        {
            // Registry.GetValue returns null when the key or value is missing, so ToString then
            // throws. This propagates from LmsVersion and is caught by UnsVersion.
            var filePath = Microsoft.Win32.Registry.GetValue(string.Format(ServicesRegKey, serviceName), ServiceImagePathField, null).ToString();

            // A path that starts with a quote loses its first and last characters, so
            // "\"C:\\dir\\svc.exe\"" becomes C:\dir\svc.exe. A path without quotes is used as it
            // is.
            if (filePath[0] == '"')
            {
                filePath = filePath.Substring(1, filePath.Length - 2);
            }

            if (_logger.IsDebugEnabled)
            {
                _logger.DebugFormat("GetServiceExeInformation(), Service Path: {0}", filePath);
            }
            return FileVersionInfo.GetVersionInfo(filePath);
        }

        public ConnectionInfoEX CreateConnectionInfoEX(PETSServicesCommon.ConnectionInfoEXRequest request)
        {
            // An unset protobuf message field reads as null, so a request with no proxy gives no
            // SOCKS proxy. Otherwise every proxy field is copied across.
            ConnectionInfoEX.SocksProxy? socksProxy = request.Proxy == null ? null : new ConnectionInfoEX.SocksProxy
            {
                Host = request.Proxy.Host,
                UserName = request.Proxy.UserName,
                Password = request.Proxy.Password,
                Port = request.Proxy.Port,
                DropAtEnd = request.Proxy.DropAtEnd,
            };

            ConnectionInfoEX.SocksProxy? redirectionProxy = request.RedirectionProxy == null ? null : new ConnectionInfoEX.SocksProxy
            {
                Host = request.RedirectionProxy.Host,
                UserName = request.RedirectionProxy.UserName,
                Password = request.RedirectionProxy.Password,
                Port = request.RedirectionProxy.Port,
                DropAtEnd = request.RedirectionProxy.DropAtEnd,
            };

            // The forwarder is built only when the request contains one, from its host and its
            // main, redirect and RFB ports.
            ConnectionInfoEX.TcpForwarder? forwarder = request.Forwarder == null ? null : new ConnectionInfoEX.TcpForwarder(request.Forwarder.Host, request.Forwarder.MainPort, request.Forwarder.RedirectPort, request.Forwarder.RFBPort);

            // An empty certificate string becomes null, and the auth int is cast straight to the
            // AuthMethod enum.
            return new ConnectionInfoEX(request.Host, request.UserName, request.Password, request.Secure, string.IsNullOrEmpty(request.Certificate) ? null : request.Certificate, (ConnectionInfoEX.AuthMethod)request.Auth, socksProxy, redirectionProxy, forwarder);
        }

        /// <summary>
        /// Decides whether a device error gets reported. It returns true with a one-line message
        /// unless the code is in the comma-separated skip list; a skipped code returns false with
        /// an empty message.
        /// </summary>
        public bool CheckDeviceStatus(string skipStatusCode, int errorCode, string deviceName, out string message)
        {
            var hasPlatformDevices = false;
            message = string.Empty;

            var lstCode = new List<string>();
            if (!string.IsNullOrEmpty(skipStatusCode))
            {
                // The list is split on commas with no trimming, so entries have to be written
                // without spaces. With "10, 28", code 28 does not match " 28" and is still
                // reported.
                lstCode = skipStatusCode.Split(',').ToList();
            }

            // The code is compared as its decimal text. With a skip list of "10,28", code 28 is
            // skipped while code 43 produces a message.
            if (!lstCode.Contains(errorCode.ToString()))
            {
                hasPlatformDevices = true;

                var errorCodeDesc = GetDeviceStatusDescription(errorCode);
                if (string.IsNullOrEmpty(deviceName))
                {
                    deviceName = "Unknown Device";
                }

                // For example, a device "USB Hub" with code 43 and no table entry gives "USB Hub,
                // ErrorCode: 43." When the table has an entry, its description is added before the
                // code.
                if (string.IsNullOrEmpty(errorCodeDesc))
                {
                    message = $"{deviceName}, ErrorCode: {errorCode}. \n";
                }
                else
                {
                    message = $"{deviceName}, Error: {errorCodeDesc} (ErrorCode: {errorCode}). \n";
                }
            }

            return hasPlatformDevices;
        }

    }
}
