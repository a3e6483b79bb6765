/*
 * Gathers details of a remote system under test through PETSServicesClient proxies and either
 * writes them into the entity's OS, platform, ME or TXE blocks or returns a single value. Most
 * remote queries build a client for the entity and run a delegate through Using with a proxy of
 * the needed interface (IWmi, IOSUtilities, IMeInfo, ITxeInfo), and results leave the delegate
 * through captured locals. Before ME or TXE data is read, the info proxy is first given OS bits,
 * firmware version and platform details. The OS bits come from a separate WMI query in
 * GetAndUpdateOsBits, which also stores them on the entity. Many per-field reads sit in their own
 * try blocks, so one failing value is logged to the debug log and the rest still load.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using ConfigTxe.DataStructures.Entities;
using APSCommon.General;
using log4net;
using System;
using System.Linq;
using Utils;
using Utils.Exceptions;
using Utils.MeInfo;
using Utils.OSUtilities;
using Utils.PlatfromDefinitions;
using Utils.TxeInfo;
using Utils.Wmi;
using Amt;
using Intel.Manageability;
using PetsPowerDataStructure;
using PowerDataStructure;
using ConfigTxe.DataStructure.Info;
using ConfigMe.DataStructure.Info;

namespace RemoteUtils
{
    public static class RemoteSutInformation
    {
        /// <summary>
        /// Receives the errors that the try blocks below log instead of rethrowing.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(RemoteSutInformation));

        /// <summary>
        /// Copies WMI, driver and OS data from the remote system into the entity. The WMI values
        /// wait in locals and are assigned only after the wireless and ME steps, so a throw in the
        /// ME step leaves OS bits, graphics and BIOS fields unchanged.
        /// </summary>
        public static void UpdatePlatformInfomation(SystemEntity systemEntity)
        {
            PETSServicesClient client = new PETSServicesClient(systemEntity);
            string LANVersion = string.Empty;
            string FXVLLANVersion = string.Empty;
            string OSBits = string.Empty;
            string GfxDriverVersion = string.Empty;
            string GfxDriverDescription = string.Empty;
            string BiosVersion = string.Empty;

            // Not wrapped in a try, so a WMI failure here makes the method throw before any entity
            // field is changed.
            client.Using(delegate(IWmi proxy)
            {
                WMIInfoParser wmiInfoParser = new WMIInfoParser(proxy);
                LANVersion = wmiInfoParser.LanVersion;
                FXVLLANVersion = wmiInfoParser.FXVLLanVersion;
                OSBits = wmiInfoParser.OsBits;
                GfxDriverVersion = wmiInfoParser.GfxDriverVersion;
                GfxDriverDescription = wmiInfoParser.GfxDriverDescription;
                BiosVersion = wmiInfoParser.BiosVersion;
            });

            // Stays null if the query throws. Null then skips the wireless version update and, on
            // an ME entity, selects the IMeInfo route below instead.
            Version wlanDriverVersion = null;
            try
            {
                client.Using(delegate(IOSUtilities proxy)
                {
                    wlanDriverVersion = proxy.GetWLANDriverVersion();
                });
            }
            catch (Exception ex)
            {
                _debugLog.Error("GetWLANDriverVersion fail", ex);
            }

            // Each network entry is written only when it already exists; a null entry is skipped,
            // not created.
            if (systemEntity.SystemBlock.OsData.HostNetworks.Wired != null)
            {
                systemEntity.SystemBlock.OsData.HostNetworks.Wired.Version = LANVersion;
                systemEntity.SystemBlock.OsData.HostNetworks.Wired.FXVLVersion = FXVLLANVersion;
            }

            if (wlanDriverVersion != null && systemEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
            {
                systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Version = wlanDriverVersion.ToString();
            }

            // AMTLib2.0: Add MEWlan version reporting
            if (systemEntity.ShortName.Equals("ME") && wlanDriverVersion == null)
            {
                // The short name does not prove the runtime type, so the cast uses as and the
                // block is skipped when the entity is not an MeEntity.
                MeEntity meEntity = systemEntity as MeEntity;

                if (meEntity != null)
                {
                    PETSServicesClient clientME = new PETSServicesClient(meEntity);

                    // The proxy gets OS bits, firmware version and platform ID before WLANVersion
                    // is read, the same order UpdateMeInformation uses. An unknown platform makes
                    // GetFwVersionByPlatformVersion throw here, and nothing catches it in this
                    // method. GetAndUpdateMeOsBits opens its own WMI session and also rewrites the
                    // entity's OsBits.
                    clientME.Using(delegate (IMeInfo proxy)
                    {
                        proxy.UpdateOsBits(GetAndUpdateMeOsBits(meEntity));
                        proxy.UpdateFirmwareVersion(GetFwVersionByPlatformVersion(meEntity.SystemBlock.PlatformData.Platform));
                        proxy.UpdatePlatformID(meEntity.SystemBlock.PlatformData.PlatformID);

                        if (meEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
                        {
                            meEntity.SystemBlock.OsData.HostNetworks.Wireless.Version = proxy.WLANVersion;
                        }
                    });
                }
            }

            // Overwrites any OsBits the ME branch set through GetAndUpdateMeOsBits with the value
            // from the first WMI read.
            systemEntity.SystemBlock.OsData.OsBits = OSBits;
            systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion = GfxDriverVersion;
            systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription = GfxDriverDescription;
            systemEntity.SystemBlock.PlatformData.Bios.BiosVersionString = BiosVersion;

            // A further remote query. If it throws, the EC firmware and OS fields below keep their
            // old values, while everything assigned above stays set.
            OSInfo objOSI = new RemoteOSUtilities(systemEntity).GetOSInfo();

            systemEntity.SystemBlock.PlatformData.Bios.ECFWVersion = objOSI.ECFWVersion;
            systemEntity.SystemBlock.OsData.OSEdition = objOSI.OSEdition;
            systemEntity.SystemBlock.OsData.OSVersion = objOSI.OSVersion;
            systemEntity.SystemBlock.OsData.OSArchitecture = objOSI.OSArchitecture;
            systemEntity.SystemBlock.OsData.BuildNumber = objOSI.BuildNumber;
            systemEntity.SystemBlock.OsData.BuildType = objOSI.BuildType;
            systemEntity.SystemBlock.OsData.CreationClassName = objOSI.CreationClassName;
            systemEntity.SystemBlock.OsData.CSCreationClassName = objOSI.CSCreationClassName;
            systemEntity.SystemBlock.OsData.FreePhysicalMemory = objOSI.FreePhysicalMemory;
            systemEntity.SystemBlock.OsData.FreeVirtualMemory = objOSI.FreeVirtualMemory;
            systemEntity.SystemBlock.OsData.LastBootUpTime = objOSI.LastBootUpTime;
            systemEntity.SystemBlock.OsData.LocalDateTime = objOSI.LocalDateTime;
            systemEntity.SystemBlock.OsData.IsPrimary = objOSI.IsPrimary;
            systemEntity.SystemBlock.OsData.TotalVirtualMemorySize = objOSI.TotalVirtualMemorySize;
            systemEntity.SystemBlock.OsData.TotalVisibleMemorySize = objOSI.TotalVisibleMemorySize;
            systemEntity.SystemBlock.OsData.ServicePackMajorVersion = objOSI.ServicePackMajorVersion;
            systemEntity.SystemBlock.OsData.ServicePackMinorVersion = objOSI.ServicePackMinorVersion;
            systemEntity.SystemBlock.OsData.CSDVersion = objOSI.CSDVersion;
            systemEntity.SystemBlock.OsData.SystemDirectory = objOSI.SystemDirectory;
        }

        /// <summary>
        /// A null argument reaches GetAndUpdateOsBits, which throws ArgumentNullException for it.
        /// </summary>
        public static string GetAndUpdateMeOsBits(MeEntity meEntity)
        {
            // We're adding this level for type safety
            return GetAndUpdateOsBits(meEntity);
        }

        public static string GetAndUpdateTxeOsBits(TxeEntity txeEntity)
        {
            if (txeEntity is null)
            {
                throw new ArgumentNullException(nameof(txeEntity));
            }

            // We're adding this level for type safety
            return GetAndUpdateOsBits(txeEntity);
        }

        /// <summary>
        /// Opens a fresh WMI session, stores the parsed OS bits on the entity and returns the
        /// stored value. Callers thus update the entity and get the string to pass to an info proxy
        /// in one call.
        /// </summary>
        private static string GetAndUpdateOsBits(SystemEntity systemEntity)
        {
            if (systemEntity is null)
            {
                throw new ArgumentNullException(nameof(systemEntity));
            }

            PETSServicesClient client = new PETSServicesClient(systemEntity);
            client.Using(delegate (IWmi proxy)
            {
                WMIInfoParser wmiInfoParser = new WMIInfoParser(proxy);
                systemEntity.SystemBlock.OsData.OsBits = wmiInfoParser.OsBits;
            });
            return systemEntity.SystemBlock.OsData.OsBits;
        }

        /// <summary>
        /// Maps a platform to the firmware version handed to the info proxies. WHL_NEW_CPUID is
        /// fixed at 11.5 without consulting configuration. Other platforms are matched by enum name
        /// against APSPlatformVersion in SupportedPlatformsConfigurations. No match throws
        /// ArgumentOutOfRangeException. A matching entry whose Version is null or "None" yields
        /// null. Otherwise the string is parsed by the Version constructor, e.g. "12.0" gives 12.0,
        /// and text it cannot parse throws.
        /// </summary>
        public static Version GetFwVersionByPlatformVersion(PlatformVersion platformVersion)
        {
            Version fwVersion = null;
            if (platformVersion == PlatformVersion.WHL_NEW_CPUID)
            {
                fwVersion = new Version(11, 5);
            }
            else
            {
                SupportedPlatform SutPlatformVersion = SupportedPlatformsConfigurations.Instance.SupportedPlatforms.FirstOrDefault(s => s.APSPlatformVersion.Equals(platformVersion.ToString()));
                if (SutPlatformVersion == null)
                {
                    throw new ArgumentOutOfRangeException("platformVersion");
                }

                if (SutPlatformVersion.Version != null && !SutPlatformVersion.Version.Equals("None"))
                {
                    fwVersion = new Version(SutPlatformVersion.Version);
                }
            }

            return fwVersion;
        }

        /// <summary>
        /// Rebuilds the ME information. MeInfo is replaced first, so fields whose reads fail stay
        /// as a new MeInformation leaves them instead of keeping older values. OS bits, firmware
        /// version and the session itself can throw out of the method. Each read inside the session
        /// has its own try, so one failing read does not stop the others. The optional address is
        /// handed to the client.
        /// </summary>
        public static void UpdateMeInformation(MeEntity meEntity, string address = null)
        {
            if (meEntity is null)
            {
                throw new ArgumentNullException(nameof(meEntity));
            }

            meEntity.MeBlock.MeInfo = new MeInformation();
            string OSBits = GetAndUpdateMeOsBits(meEntity);
            Version fwVersion = GetFwVersionByPlatformVersion(meEntity.SystemBlock.PlatformData.Platform);

            PlatformSize platformSize = meEntity.MeBlock.MEPlatformSize;

            PETSServicesClient client = new PETSServicesClient(meEntity, null, address);
            // Captured by the delegate and read after it to decide whether the FQDN lookup runs.
            ProvisioningState provState = ProvisioningState.Unknown;

            client.Using(delegate(IMeInfo proxy)
            {
                proxy.UpdateOsBits(OSBits);
                proxy.UpdateFirmwareVersion(fwVersion);
                proxy.UpdatePlatformID(meEntity.SystemBlock.PlatformData.PlatformID);
                proxy.UpdatePlatformSize(platformSize);

                // Set provisioning state
                try
                {
                    // A non-SUCCESS result discards whatever the out value holds. Unknown is never
                    // written to MeInfo, so ProvisioningState keeps its initial value in that
                    // case.
                    if (proxy.GetProvisioningState(out provState) != MEIResults.SUCCESS)
                    {
                        provState = ProvisioningState.Unknown;
                    }

                    if (provState != ProvisioningState.Unknown)
                    {
                        meEntity.MeBlock.MeInfo.ProvisioningState = provState.ToString();
                    }
                }
                catch (Exception e)
                {
                    e.ReportToDebugLog(_debugLog);
                }

                // FirmwareVersion and JEDECList share one try, so a throw reading FirmwareVersion
                // also skips JEDECList.
                try
                {
                    meEntity.MeBlock.MeInfo.FirmwareVersion = proxy.FirmwareVersion;

                    meEntity.MeBlock.MeInfo.JEDECList = proxy.JEDECList;
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }

                // Set platform version specific parameters
                try
                {
                    meEntity.MeBlock.MeInfo.MEBxVersion = proxy.BiosExtensionVersion;
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }

                try
                {
                    meEntity.MeBlock.MeInfo.LmsVersion = proxy.LmsVersion;
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }

                try
                {
                    meEntity.MeBlock.MeInfo.UnsVersion = proxy.UnsVersion;
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }
            });

            // The outer catch logs anything escaping the FQDN and MEI steps, so neither step makes
            // the method throw.
            try // Set FQDN
            {
                // Kept when provisioning has not started or the AMT query fails. Unknown still
                // triggers a lookup, because only NotStarted is excluded.
                string fqdn = "N/A";
                if (provState != ProvisioningState.NotStarted)
                {
                    try
                    {
                        // The using block disposes the AMT instance even when GetFQDN throws, and
                        // the inner catch then keeps "N/A".
                        using (IAMTInstance esInstance = AMTInstanceFactory.CreateEX(meEntity.MeBlock.GetConnectionEx()))
                        {
                            fqdn = esInstance.GeneralInfo.GetFQDN(FQDN.ME);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.ReportToDebugLog(_debugLog);
                    }
                }

                meEntity.MeBlock.MeInfo.Fqdn = fqdn;

                //MEI info
                try
                {
                    // A new client and WMI session are opened for the MEI driver version, apart
                    // from the IMeInfo session above.
                    PETSServicesClient client2 = new PETSServicesClient(meEntity);
                    client2.Using(delegate (IWmi proxy)
                    {
                        WMIInfoParser wmiInfoParser = new WMIInfoParser(proxy);
                        meEntity.MeBlock.MeInfo.MeiVersion = wmiInfoParser.MeiVersion;
                    });
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }

        /// <summary>
        /// Get Android version or SI version.
        /// </summary>
        /// <param name="stdout">The std output is from the execution.</param>
        /// <param name="label">The key to find the version for.</param>
        /// <returns>The version number.</returns>
        private static string GetAndroidInfo(string stdout, string label)
        {
            // Keeps only the text before the first newline, e.g. "9", a newline, then "build"
            // gives "9". The check needs a positive index, so a value starting with a newline is
            // returned whole.
            string AndroidInfo = new ParseString().parseInfoOutput(stdout, label);
            int indexOfVersion = AndroidInfo.IndexOf("\n");
            if (indexOfVersion > 0)
            {
                AndroidInfo = AndroidInfo.Substring(0, indexOfVersion);
            }

            return AndroidInfo;
        }
        /// <summary>
        /// Fills a new TxeInformation in the same pattern as UpdateMeInformation, but the whole
        /// body sits in one try. Any failure, including an unknown platform in
        /// GetFwVersionByPlatformVersion or the client setup, is therefore logged, and the method
        /// returns normally with whatever fields were set so far.
        /// </summary>
        public static void UpdateTxeInformation(TxeEntity txeEntity, string address = null)
        {
            try
            {
                if (txeEntity != null)
                {
                    txeEntity.TXEBlock.TXEInfo = new TxeInformation();
                }

                PETSServicesClient client = new PETSServicesClient(txeEntity, null, address);
                client.Using(delegate (ITxeInfo proxy)
                {
                    // The proxy gets OS bits, platform version and firmware version before
                    // FirmwareVersion and BiosExtensionVersion are read. A throw in this part
                    // escapes the session and skips the TXEI driver read below.
                    proxy.UpdateOsBits(GetAndUpdateTxeOsBits(txeEntity));
                    proxy.UpdatePlatformVersion(txeEntity.SystemBlock.PlatformData.Platform);

                    Version fwVersion = GetFwVersionByPlatformVersion(txeEntity.SystemBlock.PlatformData.Platform);
                    proxy.UpdateFirmwareVersion(fwVersion);

                    try
                    {
                        // Firmware version in the specified among of SKU(corp, M3, consumer) on certain platform
                        txeEntity.TXEBlock.TXEInfo.FirmwareVersion = proxy.FirmwareVersion;
                    }
                    catch (Exception ex)
                    {
                        ex.ReportToDebugLog(_debugLog);
                    }

                    try
                    {
                        // SOCVersion is filled from the proxy's BiosExtensionVersion property.
                        txeEntity.TXEBlock.TXEInfo.SOCVersion = proxy.BiosExtensionVersion;
                    }
                    catch (Exception ex)
                    {
                        ex.ReportToDebugLog(_debugLog);
                    }
                });

                try
                {
                    // A separate WMI session for the TXEI driver version, with its own catch so a
                    // WMI failure is logged here.
                    PETSServicesClient client2 = new PETSServicesClient(txeEntity);
                    client2.Using(delegate (IWmi proxy)
                    {
                        WMIInfoParser wmiInfoParser = new WMIInfoParser(proxy);
                        txeEntity.TXEBlock.TXEInfo.TXEIDriverVersion = wmiInfoParser.TexiVersion;
                    });
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }

        /// <summary>
        /// Return only the firmware version following the patterns RC, BW or PV. Example: "RC1.2.3","PV11.5.1.1213"
        /// </summary>
        /// <param name="meEntity">SUT configuration.</param>
        /// <remarks>Those parameters has been reviewed according to not breaking existing test cases. </remarks>
        /// <returns>The firmware version.</returns>
        public static string GetFirmwareVersionByME(MeEntity meEntity)
        {
            if (meEntity is null)
            {
                throw new ArgumentNullException(nameof(meEntity));
            }

            // Takes the first space-separated token after trimming, e.g. " PV11.5.1.1213 build 7"
            // gives "PV11.5.1.1213". A null, empty or blank value is returned unchanged.
            string fw_version = "";
            char[] delimiterChar = new char[] { ' ' };
            // The ?. covers only meEntity, so a null MeBlock or MeInfo throws
            // NullReferenceException. UpdateMeInformation is one place that sets MeInfo.
            fw_version = meEntity?.MeBlock.MeInfo.FirmwareVersion;
            if (!String.IsNullOrEmpty(fw_version) && !String.IsNullOrWhiteSpace(fw_version))
            {
                fw_version = fw_version.Trim().Split(delimiterChar)[0];
            }

            return fw_version;
        }


        /// <summary>
        /// Reserved is the starting value. The raw proxy value is cast to SkuFlags without range
        /// checking, so a number with no named flag passes through as it is.
        /// </summary>
        public static SkuFlags GetSku(MeEntity meEntity)
        {
            PETSServicesClient client = new PETSServicesClient(meEntity);
            SkuFlags sku = SkuFlags.Reserved;
            client.Using(delegate(IMeInfo proxy)
            {
                sku = (SkuFlags)proxy.Sku;
            });
            return sku;
        }

        /// <summary>
        /// Reads FirmwareVersion in one session without first giving the proxy OS bits or platform
        /// data, unlike UpdateTxeInformation.
        /// </summary>
        public static string GetInfoFromTxeInfo(TxeEntity txeEntity, string address = null)
        {
            PETSServicesClient client = new PETSServicesClient(txeEntity, null, address);
            String fwVersion = String.Empty;
            client.Using(delegate(ITxeInfo proxy)
            {
                fwVersion = proxy.FirmwareVersion;
            });
            return fwVersion;
        }

        /// <summary>
        /// Reads NfcFwVersion in one session without first giving the proxy OS bits or platform
        /// data.
        /// </summary>
        public static string GetNFCVersionFromTxeInfo(ref TxeEntity txeEntity, string address = null)
        {
            PETSServicesClient client = new PETSServicesClient(txeEntity, null, address);
            String NfcFwVersion = String.Empty;
            client.Using(delegate (ITxeInfo proxy)
            {
                NfcFwVersion = proxy.NfcFwVersion;
            });
            return NfcFwVersion;
        }

        /// <summary>
        /// Prepares the IMeInfo proxy as UpdateMeInformation does, then returns the state's name,
        /// e.g. "Unknown" for a non-SUCCESS result. Only the state query is wrapped, so a throw
        /// there is logged, while errors from the setup calls propagate. The entity changes only
        /// through the OsBits written by GetAndUpdateMeOsBits.
        /// </summary>
        public static string UpdateProvisioingState(MeEntity meEntity, string address = null)
        {
            PETSServicesClient client = new PETSServicesClient(meEntity, null, address);
            ProvisioningState provState = ProvisioningState.Unknown;
            client.Using(delegate (IMeInfo proxy)
            {
                proxy.UpdateOsBits(GetAndUpdateMeOsBits(meEntity));

                Version fwVersion = GetFwVersionByPlatformVersion(meEntity.SystemBlock.PlatformData.Platform);
                proxy.UpdateFirmwareVersion(fwVersion);

                proxy.UpdatePlatformID(meEntity.SystemBlock.PlatformData.PlatformID);
                proxy.UpdatePlatformSize(meEntity.MeBlock.MEPlatformSize);

                // Set provisioning state
                try
                {
                    if (proxy.GetProvisioningState(out provState) != MEIResults.SUCCESS)
                    {
                        provState = ProvisioningState.Unknown;
                    }
            }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }
            });

            return provState.ToString();
        }

        /// <summary>
        /// The connection comes from the ME block's GetConnectionEx, the same source
        /// UpdateMeInformation uses to create the AMT instance.
        /// </summary>
        public static void SetLinkPolicyAvailableInS0(MeEntity meEntity)
        {
            PETSServicesClient client = new PETSServicesClient(meEntity);
            client.Using(delegate (IMeInfo proxy)
            {
                proxy.SetLinkPolicyAvailableInS0(meEntity.MeBlock.GetConnectionEx());
            });
        }

        /// <summary>
        /// statusCodes is passed to GetPlatformDevices unchanged. The message travels through a
        /// local because a ref parameter cannot be captured by the delegate, and it is copied back
        /// only if Using returns.
        /// </summary>
        public static bool CheckPlatformDevicesStatus(SystemEntity systemEntity, ref string message, string statusCodes)
        {
            PETSServicesClient client = new PETSServicesClient(systemEntity);
            String messageResult = string.Empty;
            bool result = false;
            client.Using(delegate (IMeInfo proxy)
            {
                 result = proxy.GetPlatformDevices(ref messageResult, statusCodes);
            });

            message = messageResult;
            return result;
        }

        /// <summary>
        /// Starts at 0 and returns whatever CheckBatteryCharge reports. A failure in the session
        /// propagates to the caller.
        /// </summary>
        public static int CheckBatteryRemainingCharge(SystemEntity systemEntity)
        {
            PETSServicesClient client = new PETSServicesClient(systemEntity);
            int remaining = 0;
            client.Using(delegate (IMeInfo proxy)
            {
                remaining = proxy.CheckBatteryCharge();
            });

            return remaining;
        }

        /// <summary>
        /// Gets the number of storage drives connected to the platform.
        /// </summary>
        /// <param name="meEntity">The meEntity which has the configuration of the ME.</param>
        /// <returns>The number of storage drives connected to the platform.</returns>
        public static int GetDrivesNum(MeEntity meEntity)
        {
            // Any failure is logged and rethrown as a plain Exception carrying only the message,
            // so callers lose the original type and stack trace.
            try
            {
                PETSServicesClient client = new PETSServicesClient(meEntity);
                int deviceNumber = 0;
                client.Using(delegate (IMeInfo proxy)
                {
                    deviceNumber = proxy.DeviceNumber;
                });

                return deviceNumber;
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(_debugLog);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Function to get the expected S0 lpsm and state power policy of the selected power source using platform name and type
        /// </summary>
        /// <param name="powerSource">Power Source(out value)</param>
        /// <param name="platformName">Platform Name</param>
        /// <param name="platformType">Platform Type(mobile or desktop)</param>
        /// <returns>The numeric value of the low power usage (lpsm) value</returns>
        public static LowPowerPolicy GetPowerSettings(GenericEntity entity, out PowerSource powerSource, string platformName, PlatformType platformType)
        {
            // The out value goes through a local because out parameters cannot be captured by the
            // delegate. Both results start at 0 and are replaced by the proxy call.
            PETSServicesClient client = new PETSServicesClient(entity);
            PowerSource powerSourceResult = 0;
            LowPowerPolicy deepSxConfig = 0;

            client.Using(delegate (IMeInfo proxy)
            {
                deepSxConfig = proxy.GetPowerSettingsConfiguration(out powerSourceResult, platformName, platformType);
            });

            powerSource = powerSourceResult;
            return deepSxConfig;
        }
    }
}
