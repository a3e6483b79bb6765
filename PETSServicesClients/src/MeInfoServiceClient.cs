/*
 * Wraps a remote information service behind plain .NET methods and properties. Each member builds
 * a request, runs one call through the shared helper's Using method with the generated gRPC
 * client, and turns the reply into a string, number, bool, list, enum or interop struct. Replies
 * are captured into locals that start as empty reply messages, so a member returns those defaults
 * if the callback never assigns them. The system entity given at construction is kept in the
 * System property, and GetPlatformDevices reads its OS type to choose between two remote calls.
 * Nothing is cached, so each property read makes a fresh remote call.
 */
using Intel.Manageability;
using PetsPowerDataStructure;
using PETSServicesCommon;
using static PETSServicesCommon.MeInfoService;
using PowerDataStructure;
using System;
using System.Collections.Generic;
using lanmeNia;
using static lanmeNia.AMTHIMessages;
using static lanmeNia.FWUMessages;
using MeInfoGrpcClient = PETSServicesCommon.MeInfoService.MeInfoServiceClient;

namespace PETSServicesClients
{
    public class MeInfoServiceClient
    {
        /// <summary>
        /// Written to only by GetJEDECList, which logs the start, the count, each value and the end
        /// of its call.
        /// </summary>
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(MeInfoServiceClient));
        /// <summary>
        /// Created once in the constructor; every remote call in this class runs through its Using
        /// method with the same client type.
        /// </summary>
        private PETSServicesClientUtils _clientUtils;

        /// <summary>
        /// Inside this class the name System means this property rather than the namespace, which
        /// is why GetPlatformDevices can write System.SystemBlock directly.
        /// </summary>
        public ConfigCore.DataStructure.Entiteis.SystemEntity System { get; set; }

        public MeInfoServiceClient(ConfigCore.DataStructure.Entiteis.SystemEntity systemEntity)
        {
            System = systemEntity;
            // The helper gets the entity as it is at construction. Assigning System later changes
            // what GetPlatformDevices reads, but not the reference already handed to the helper.
            _clientUtils = new PETSServicesClientUtils(System, null, null);
        }

        public string AgentVersion
        {
            get
            {
                // Starts as an empty message so that ParameterValue can still be read if the
                // callback does not replace it. The same pattern is repeated in the members below.
                StringParameter agentVersion = new StringParameter();
                _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
                {
                    // The reply object replaces the local captured by the lambda, so the getter
                    // reads the service's value after Using returns.
                    agentVersion = proxy.AgentVersion(new EmptyRequest());
                });
                return agentVersion.ParameterValue;
            }
        }

        public int GetCheckBatteryCharge()
        {
            // The value comes straight from the service's Int32 reply and is not checked or scaled
            // here.
            Int32Parameter remaining = new Int32Parameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                remaining = proxy.CheckBatteryCharge(new EmptyRequest());
            });
            return remaining.ParameterValue;
        }

        public int GetDeviceNumber()
        {
            Int32Parameter deviceNumber = new Int32Parameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                deviceNumber = proxy.DeviceNumber(new EmptyRequest());
            });
            return deviceNumber.ParameterValue;
        }

        public string FirmwareStatus
        {
            get
            {
                StringParameter fwStatus = new StringParameter();
                _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
                {
                    fwStatus = proxy.FirmwareStatus(new EmptyRequest());
                });
                return fwStatus.ParameterValue;
            }
        }

        public string GetBiosExtensionVersion()
        {
            StringParameter biosVersion = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                biosVersion = proxy.BiosExtensionVersion(new EmptyRequest());
            });
            return biosVersion.ParameterValue;
        }

        public string GetFirmwareVersion()
        {
            StringParameter fwVersion = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                fwVersion = proxy.FirmwareVersion(new EmptyRequest());
            });
            return fwVersion.ParameterValue;
        }

        public FWU_GET_INFO_MSG_REPLY GetInfoMsgReply()
        {
            // Both the reply and the struct start empty. The struct is filled field by field only
            // after the remote call has finished.
            GetInfoResponse infoResponse = new GetInfoResponse();
            FWU_GET_INFO_MSG_REPLY fwGetInfo= new FWU_GET_INFO_MSG_REPLY();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                infoResponse = proxy.GetInfoMsgReply(new EmptyRequest());
            });
            // The wire version carries wider integers, while the struct's VERSION uses ushort
            // fields.
            VERSION mbexVersion = new VERSION();
            // The casts are unchecked, so a component above 65535 wraps around. For example, 65536
            // becomes 0 and 65537 becomes 1.
            mbexVersion.Build = (ushort)infoResponse.MbexVersion.Build;
            mbexVersion.Hotfix = (ushort)infoResponse.MbexVersion.Hotfix;
            mbexVersion.Major = (ushort)infoResponse.MbexVersion.Major;
            mbexVersion.Minor = (ushort)infoResponse.MbexVersion.Minor;

            fwGetInfo.BiosBootState = infoResponse.BiosBootState;
            // BiosVersion arrives as a byte string and is turned into a plain byte array for the
            // struct.
            fwGetInfo.BiosVersion = infoResponse.BiosVersion.ToByteArray();
            fwGetInfo.Fields = infoResponse.Fields;
            fwGetInfo.FlashOverridePolicy = infoResponse.FlashOverridePolicy;
            fwGetInfo.MangeabilityMode = infoResponse.MangeabilityMode;
            fwGetInfo.MEBxVersion = mbexVersion;
            fwGetInfo.MessageType = infoResponse.MessageType;
            fwGetInfo.Status = infoResponse.Status;
            return fwGetInfo;
        }

        public String GetMEInfoLabelValue(string command, string label)
        {
            StringParameter lableValue = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // Command and label are sent unchanged, and the service decides which value the
                // label selects.
                lableValue = proxy.GetMEInfoLabelValue(new GetMEInfoLabelValueRequest { Command = command, Label = label });
            });
            return lableValue.ParameterValue;
        }

        public string GetMEInfoLog()
        {
            StringParameter meInfoLog = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                meInfoLog = proxy.GetMEInfoLog(new EmptyRequest());
            });
            return meInfoLog.ParameterValue;
        }

        /// <summary>
        /// Get ME timeout value
        /// </summary>
        /// <returns>ME timeout value</returns>
        public uint GetMeTimeout(string username, string password, string ip)
        {
            // Unlike most calls here, this request carries a username, password and IP address, so
            // the target and the credentials are chosen per call.
            Uint32Parameter meTimeout = new Uint32Parameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                meTimeout = proxy.GetMeTimeout(new GetMeTimeoutRequest { Username = username, Password = password, Ip = ip });
            });
            // The Uint32 reply exposes its value under the ParamterValue name, which differs from
            // the ParameterValue used by the other parameter types.
            return meTimeout.ParamterValue;
        }

        public bool GetPlatformDevices(out string message, string statusCodes)
        {
            GetPlatformDevicesResponse getDevicesResponse = new GetPlatformDevicesResponse();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // The remote call is chosen by the OS type in the current System entity. MCFW uses
                // the WCOS variant, and every other OS type uses the plain call.
                if (System.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.MCFW)
                {
                    // A null statusCodes is sent as an empty string, and a non-empty one is sent
                    // as is. Both branches build the request the same way.
                    getDevicesResponse = proxy.GetPlatformDevicesWCOS(new PETSServicesCommon.StringParameter { ParameterValue = (string.IsNullOrEmpty(statusCodes)) ? string.Empty : statusCodes });
                }
                else
                {
                    getDevicesResponse = proxy.GetPlatformDevices(new PETSServicesCommon.StringParameter { ParameterValue = (string.IsNullOrEmpty(statusCodes)) ? string.Empty : statusCodes });
                }
            });
            // The service's explanatory message goes out through the out parameter, and its
            // boolean verdict becomes the return value.
            message = getDevicesResponse.ResultMessage;
            return getDevicesResponse.Result;
        }

        public LowPowerPolicy GetPowerSettingsConfiguration(out PowerSource powerSource, string platformName, PlatformType platformType)
        {
            GetPowerSettingsConfigurationResponse getSettingsResponse = new GetPowerSettingsConfigurationResponse();
            // C# does not allow a lambda to use an out parameter, so the reply is held in a local
            // and powerSource is set after Using returns.
            powerSource = default(PowerSource);
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // The platform type enum travels as its underlying int.
                getSettingsResponse = proxy.GetPowerSettingsConfiguration(new GetPowerSettingsConfigurationRequest { PlatformName = platformName, PlatformType = (int)platformType });
            });
            // Both reply fields are plain integers cast to enums without a range check. A number
            // the enum does not define passes through as an unnamed enum value.
            powerSource = (PowerSource)getSettingsResponse.PowerSource;
            return (LowPowerPolicy)getSettingsResponse.LowPowerPolicy;
        }

        public bool GetStateAfterG3(uint registerValue, uint offset, uint bit)
        {
            BooleanParameter result = new BooleanParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // The register value, offset and bit are forwarded unchanged in a
                // GetRegisterRequest, and the service answers with a single boolean.
                result = proxy.GetStateAfterG3(new GetRegisterRequest { RegisterValue = registerValue, Offset = offset, Bit = bit });
            });
            return result.ParameterValue;
        }

        public bool GetValueFromMemory(uint registerValue, uint offset, uint bit)
        {
            BooleanParameter result = new BooleanParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // This sends the same request shape as GetStateAfterG3 but calls a different
                // remote method.
                result = proxy.GetValueFromMemory(new GetRegisterRequest { RegisterValue = registerValue, Offset = offset, Bit = bit });
            });
            return result.ParameterValue;
        }

        /// <summary>
        /// JEDEC Validation - To get the JEDEC IDs
        /// </summary>
        /// <returns>List of JEDEC IDs as uint</returns>
        public List<uint> GetJEDECList()
        {
            UintListParameter outputList = new UintListParameter();
            List<uint> JedecListOutput = new List<uint>();
            _debugLog.Info("GetJEDECList Start");
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                outputList = proxy.JEDECList(new EmptyRequest());
            });
            // The count is read once from the reply's repeated field. An empty reply gives 0,
            // skips the loop and returns an empty list.
            int JedecListCount = outputList.ParameterValues.Count;
            _debugLog.Info("GetJEDECList list count: " + JedecListCount);
            for (int i = 0; i < JedecListCount; i++)
            {
                // The values are copied into a new List<uint>, so the caller does not hold the
                // reply's own collection.
                JedecListOutput.Add(outputList.ParameterValues[i]);
                _debugLog.Info("GetJEDECList value: " + JedecListOutput[i]);
            }
            _debugLog.Info("GetJEDECList End");
            return JedecListOutput;
        }


        public string GetLmsVersion()
        {
            StringParameter lmsVersion = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                lmsVersion = proxy.LmsVersion(new EmptyRequest());
            });
            return lmsVersion.ParameterValue;
        }

        public string NfcFwVersion
        {
            get
            {
                StringParameter nfcFwVersion = new StringParameter();
                _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
                {
                    nfcFwVersion = proxy.NfcFwVersion(new EmptyRequest());
                });
                return nfcFwVersion.ParameterValue;
            }
        }

        public string MeiVersion
        {
            get
            {
                StringParameter meiVersion = new StringParameter();
                _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
                {
                    meiVersion = proxy.MeiVersion(new EmptyRequest());
                });
                return meiVersion.ParameterValue;
            }
        }

        public void SaveCurrentImageToFile(string savingImageFullpath)
        {
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // The path is sent unchanged and nothing comes back. Whether the save succeeded is
                // not reported through this method.
                proxy.SaveCurrentImageToFile(new StringParameter { ParameterValue = savingImageFullpath });
            });
        }

        public string GetFWVersionOfImageFile(string imagePath)
        {
            StringParameter imageFwVersion = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // Only the path is sent, and the version string is whatever the service reports
                // for that image.
                imageFwVersion = proxy.GetFWVersionOfImageFile(new StringParameter { ParameterValue = imagePath });
            });
            return imageFwVersion.ParameterValue;
        }

        public void FWUpdate(string inputImageFullPath)
        {
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // This fires one remote call with the image path and returns no status, so a
                // caller learns of the outcome only through other calls or errors.
                proxy.FWUpdate(new StringParameter { ParameterValue = inputImageFullPath });
            });
        }

        public void SetLinkPolicyAvailableInS0(Intel.Manageability.ConnectionInfoEX conn)
        {
            // The request is built before the remote call; a certificate, proxy or forwarder that
            // the connection does not have is left unset in the request.
            ConnectionInfoEXRequest connectionRequest = CreateConnectionInfoEXRequest(conn);
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                proxy.SetLinkPolicyAvailableInS0(connectionRequest);
            });
        }

        /// <summary>
        /// Set ME timeout value in minutes.
        /// </summary>
        /// <param name="minutes">Uint ME timeout</param>
        public void SetMeTimeout(uint minutes, string username, string password, string ip)
        {
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // The new timeout and the credentials travel in one request. The same username,
                // password and IP fields are used as in GetMeTimeout.
                proxy.SetMeTimeout(new SetMeTimeoutRequest { Username = username, Password = password, Ip = ip, Minutes = minutes });
            });
        }

        public string GetSku()
        {
            StringParameter sku = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                sku = proxy.Sku(new EmptyRequest());
            });
            return sku.ParameterValue;
        }

        public string GetUnsVersion()
        {
            StringParameter unsVersion = new StringParameter();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                unsVersion = proxy.UnsVersion(new EmptyRequest());
            });
            return unsVersion.ParameterValue;
        }

        public void UpdateFirmwareVersion(Version version)
        {
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // Version.ToString includes only the components that were set. For example, new
                // Version(12, 0, 35) is sent as "12.0.35". A null version fails inside the
                // callback when ToString is called.
                proxy.UpdateFirmwareVersion(new StringParameter { ParameterValue = version.ToString() });
            });
        }

        public void UpdateOsBits(string bits)
        {
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                proxy.UpdateOsBits(new StringParameter { ParameterValue = bits });
            });
        }

        public void UpdatePlatformSize(PlatformSize platformSize)
        {
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                // The enum is sent as its underlying int, the reverse of the casts in
                // GetPowerSettingsConfiguration.
                proxy.UpdatePlatformSize(new Int32Parameter { ParameterValue = (int)platformSize });
            });
        }

        public string WirelessMicroCodeMismatch
        {
            get
            {
                StringParameter outputParameter = new StringParameter();
                _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
                {
                    // Like the other properties, this getter makes a remote call every time it is
                    // read.
                    outputParameter = proxy.WirelessMicroCodeMismatch(new EmptyRequest());
                });
                return outputParameter.ParameterValue;
            }

        }

        public string WLANVersion
        {
            get
            {
                StringParameter outputParameter = new StringParameter();
                _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
                {
                    outputParameter = proxy.WLANVersion(new EmptyRequest());
                });
                return outputParameter.ParameterValue;
            }
        }

        public GET_CONFIGURATION_INFO_RESPONSE GetConfigurationInfo()
        {
            GetConfigurationInfoResponse configInfoResponse = new GetConfigurationInfoResponse();
            // Only Status and ProvisioningState are copied from the reply. Any other fields of the
            // struct keep their default values.
            GET_CONFIGURATION_INFO_RESPONSE config = new GET_CONFIGURATION_INFO_RESPONSE();
            _clientUtils.Using<MeInfoGrpcClient>((proxy) =>
            {
                configInfoResponse = proxy.GetConfigurationInfo(new EmptyRequest());
            });
            // The integer status is cast to AMT_STATUS without a range check.
            config.Status = (AMT_STATUS)configInfoResponse.Status;
            config.ProvisioningState = configInfoResponse.ProvisioningState;
            return config;
        }

        /// <summary>
        /// Copies an Intel.Manageability connection into the gRPC request type, and needs no remote
        /// call to do so.
        /// </summary>
        private ConnectionInfoEXRequest CreateConnectionInfoEXRequest(Intel.Manageability.ConnectionInfoEX connection)
        {
            // Proxy, RedirectionProxy and Forwarder are nullable values. When one has no value,
            // the matching request field is left null; when it has one, each of its fields is
            // copied one to one.
            SocksProxyRequest socksProxy = !connection.Proxy.HasValue ? null : new SocksProxyRequest
            {
                Host = connection.Proxy.Value.Host,
                UserName = connection.Proxy.Value.UserName,
                Password = connection.Proxy.Value.Password,
                Port = connection.Proxy.Value.Port,
                DropAtEnd = connection.Proxy.Value.DropAtEnd
            };
            SocksProxyRequest redirectionProxy = !connection.RedirectionProxy.HasValue ? null : new SocksProxyRequest
            {
                Host = connection.RedirectionProxy.Value.Host,
                UserName = connection.RedirectionProxy.Value.UserName,
                Password = connection.RedirectionProxy.Value.Password,
                Port = connection.RedirectionProxy.Value.Port,
                DropAtEnd = connection.RedirectionProxy.Value.DropAtEnd
            };
            // The forwarder carries three ports (main, redirect and RFB) alongside its host, and
            // each is copied unchanged.
            TcpForwarderRequest forwarder = !connection.Forwarder.HasValue ? null : new TcpForwarderRequest
            {
                Host = connection.Forwarder.Value.Host,
                MainPort = connection.Forwarder.Value.MainPort,
                RedirectPort = connection.Forwarder.Value.RedirectPort,
                RFBPort = connection.Forwarder.Value.RFBPort
            };
            return new ConnectionInfoEXRequest
            {
                Host = connection.Host,
                UserName = connection.UserName,
                Password = connection.Password,
                Secure = connection.Secure,
                Certificate = connection.Certificate ?? string.Empty,
                Auth = (int)connection.Auth,
                Proxy = socksProxy,
                RedirectionProxy = redirectionProxy,
                Forwarder = forwarder
            };
        }
    }
}
