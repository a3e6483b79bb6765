/*
 * Builds the configuration report sections for a system-under-test entity. The public entry point
 * checks the entity type and appends labelled name/value sections in a fixed order: overview, host
 * settings, power, power-provider settings, then system information and, for non-consumer ME
 * systems, ME settings. Each helper creates one ReportGeneralInfo, fills it with AddItem rows and
 * returns it, and null strings are mostly shown as "N/A". The communication port reaches the
 * host-settings helper through a static field that the entry point sets first. System information
 * also queries the machine over WMI and falls back to "N/A" when that throws.
 */
using System;
using System.Collections.Generic;
using APSCommon.General;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using ConfigTxe.DataStructure.Info;
using ConfigTxe.DataStructures.Entities;
using Mono.Addins;
using Power;
using Reports.Structs;
using ReportPluginInterface;
using RemoteUtils;
using Utils.Wmi;
using Utils;
using PetsPowerDataStructure;

namespace SystemConfigReportPlugin
{
    /// <summary>
    /// System Report Plugin.
    /// </summary>
    [Extension]
    public class SystemConfigReportPlugin : IReportConfigPlugin
    {
        /// <summary>
        /// Shared by every instance and call. It holds the port of the entity most recently passed
        /// to GetConfigReportGeneralInfo, and GetHostSettings reads it, so it must be assigned
        /// before that helper runs.
        /// </summary>
        private static int portNumber;

        /// <summary>
        /// Gets the entity type.
        /// </summary>
        /// <value>The type of the entity.</value>
        public Type EntityType => typeof(SystemEntity);

        /// <summary>
        /// Gets the config report generalization information gathered from the GenericEntity,
        /// and returns a collection of ReportGeneralInfo sections.
        /// </summary>
        /// <returns>The config report generalization information.</returns>
        /// <param name="genericEntity">Generic entity.</param>
        public IEnumerable<ReportGeneralInfo> GetConfigReportGeneralInfo(GenericEntity genericEntity)
        {
            // Any entity that is not a SystemEntity, including null, yields an empty list rather
            // than null.
            if (!(genericEntity is SystemEntity))
            {
                return new List<ReportGeneralInfo>();
            }

            SystemEntity system = (SystemEntity)genericEntity;

            var result = new List<ReportGeneralInfo>();

            // The overview section comes first in every report built for a SystemEntity.
            result.Add(GetGeneralSettings(system));

            // This is set before GetHostSettings because that static helper reads portNumber and
            // takes no port argument. ApplicationToolsBlock and Agent are dereferenced unchecked,
            // so both must be present or this throws NullReferenceException.
            portNumber = system.ApplicationToolsBlock.Agent.CommunicationPort;

            if (system.SystemBlock != null)
            {
                result.Add(GetHostSettings(system.SystemBlock));
            }

            // The power section is added only when SystemBlock, PlatformData and LowPower all
            // exist and the platform is not TGLU.
            if (system.SystemBlock != null && system.SystemBlock.PlatformData != null && system.SystemBlock.PlatformData.LowPower != null && (system.SystemBlock.PlatformData.Platform != PlatformVersion.TGLU))
            {
                result.Add(GetLowPowerSettings(system.SystemBlock.PlatformData.LowPower, system.SystemBlock.PlatformData));
            }

            // GetApsInfo dereferences DeviceBlock.Aps without checks, so every SystemEntity
            // reaching this point needs that block.
            result.Add(GetApsInfo(system));

            string entitySut = string.Empty;

            var txeEntity = system as TxeEntity;
            SystemEntity systemEntity = system;
            // The TXE branch returns early, so an entity matching it never reaches the ME branch.
            // Its report ends with System Information and has no ME settings.
            if (txeEntity != null && txeEntity.TXEBlock != null && systemEntity != null && systemEntity.SystemBlock != null)
            {
                entitySut = "TXE";

                result.Add(GetSystemInfo(system, entitySut));

                return result;
            }

            var meEntity = system as MeEntity;
            // If the entity matches neither the TXE nor the ME branch, the result keeps only the
            // sections added above.
            if (meEntity != null && meEntity.MeBlock != null && systemEntity != null && systemEntity.SystemBlock != null)
            {
                entitySut = "ME";

                result.Add(GetSystemInfo(system, entitySut));

                // Consumer ME platforms stop after System Information. Corporate and other sizes
                // also get the ME settings section.
                if (meEntity.MeBlock.MEPlatformSize != PlatformSize.consumer)
                {
                    result.Add(GetMeInfo(meEntity));
                }

            }

            return result;
        }

        /// <summary>
        /// Adds Name and Description for every entity, then platform rows chosen by entity kind. An
        /// entity that is neither a usable MeEntity nor a TxeEntity with a SystemBlock gets only
        /// those two rows.
        /// </summary>
        private static ReportGeneralInfo GetGeneralSettings(SystemEntity entity)
        {
            ReportGeneralInfo generalInfo = new ReportGeneralInfo("SUT Overview");

            generalInfo.AddItem("Name", entity.UniqueName);
            generalInfo.AddItem("Description", entity.Description);

            var meEntity = entity as MeEntity;
            // This checks SystemBlock and PlatformData. MeBlock and NetworkSkuData are
            // dereferenced without checks and must not be null here.
            if (meEntity != null && meEntity.SystemBlock != null && meEntity.SystemBlock.PlatformData != null)
            {
                // The platform enum name is upper-cased for display.
                generalInfo.AddItem("Platform Version", meEntity.SystemBlock.PlatformData.Platform.ToString().ToUpper());

                // Consumer and corporate map to capitalised labels. Any other size is shown as its
                // raw enum name.
                string platformSku = meEntity.MeBlock.MEPlatformSize.ToString();
                if (meEntity.MeBlock.MEPlatformSize == PlatformSize.consumer)
                {
                    platformSku = "Consumer";
                }
                else if (meEntity.MeBlock.MEPlatformSize == PlatformSize.corporate)
                {
                    platformSku = "Corporate";
                }
                generalInfo.AddItem("Platform SKU", platformSku);

                generalInfo.AddItem("Platform Type", meEntity.SystemBlock.PlatformData.PlatformType.ToString());
                // The dual-interface value is shown under the label WIRED_AND_ME_WIRELESS. Other
                // values use the enum name.
                if (entity.SystemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)
                {
                    generalInfo.AddItem("Manageability Interface", "WIRED_AND_ME_WIRELESS");
                }
                else
                {
                    generalInfo.AddItem("Manageability Interface", entity.SystemBlock.NetworkSkuData.SupportedNetworkInterface.ToString());
                }
                // OsData is dereferenced without a check.
                generalInfo.AddItem("Operating System", entity.SystemBlock.OsData.OsType.ToString());
            }
            else
            {
                // An MeEntity whose SystemBlock or PlatformData is null also lands here. Unless it
                // is also a TxeEntity, only Name and Description remain.
                var txeEntity = entity as TxeEntity;
                if (txeEntity != null && txeEntity.SystemBlock != null)
                {
                    if (txeEntity.SystemBlock.PlatformData != null)
                    {
                        string platformType = txeEntity.SystemBlock.PlatformData.PlatformType.ToString();
                        generalInfo.AddItem("Platform", txeEntity.SystemBlock.PlatformData.Platform.ToString());
                        // A platform type of "None" is shown as "N/A".
                        generalInfo.AddItem("Platform Type", platformType.Equals("None") ? "N/A" : platformType);
                    }
                    // This row is added even when PlatformData is null, so NetworkSkuData must
                    // exist for any TXE entity with a SystemBlock.
                    generalInfo.AddItem("Manageability Interface", entity.SystemBlock.NetworkSkuData.SupportedNetworkInterface.ToString());
                }
            }

            return generalInfo;
        }

        /// <summary>
        /// sutType selects the firmware rows: "ME" or "TXE" add their own block's rows. The default
        /// empty string adds none, leaving only the common BIOS, driver, processor and OS rows.
        /// </summary>
        private ReportGeneralInfo GetSystemInfo(SystemEntity entity, string sutType = "")
        {
            ReportGeneralInfo systemInfo = new ReportGeneralInfo("System Information");

            if (sutType.Equals("ME"))
            {
                MeEntity meEntity = entity as MeEntity;
                if (meEntity != null)
                {
                    var meInfo = meEntity.MeBlock.MeInfo;
                        // The ?? fallback turns null version strings into "N/A". The same pattern
                        // appears on most rows below.
                        systemInfo.AddItem("Firmware Version:", meInfo.FirmwareVersion ?? "N/A");
                        systemInfo.AddItem("Configuration State:", meInfo.ProvisioningState ?? "N/A");
                        systemInfo.AddItem("FQDN:", meInfo.Fqdn ?? "N/A");
                    if (meEntity.MeBlock.MEPlatformSize != PlatformSize.consumer)
                    {
                        // MEBx version is omitted for consumer platforms.
                        systemInfo.AddItem("MEBX Version:", meInfo.MEBxVersion ?? "N/A");
                    }
                    systemInfo.AddItem("LMS Version:", meInfo.LmsVersion ?? "N/A");
                    systemInfo.AddItem("MEI Driver Version:", meInfo.MeiVersion ?? "N/A");
                }
            }
            else if (sutType.Equals("TXE"))
            {
                TxeEntity txeEntity = entity as TxeEntity;
                if (txeEntity != null)
                {
                    var txeInfo = txeEntity.TXEBlock.TXEInfo;
                        systemInfo.AddItem("Firmware Version:", txeInfo.FirmwareVersion ?? "N/A");
                        systemInfo.AddItem("Gbe Version:", txeInfo.GbeVersion ?? "N/A");
                        systemInfo.AddItem("SOC Version:", txeInfo.SOCVersion ?? "N/A");
                        systemInfo.AddItem("TEXI Driver Version:", txeInfo.TXEIDriverVersion ?? "N/A");
                }
            }
            // The common rows dereference PlatformData, Bios, Graphics and OsData unchecked.
            // Callers check only that SystemBlock is non-null.
            systemInfo.AddItem("Bios Version:", entity.SystemBlock.PlatformData.Bios.BiosVersionString ?? "N/A");
            // This row has no fallback, so a null firmware string is passed to AddItem unchanged.
            systemInfo.AddItem("EC FW Version:", entity.SystemBlock.PlatformData.Bios.ECFWVersion);
            systemInfo.AddItem("GFX Driver Version:", entity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion ?? "N/A");
            systemInfo.AddItem("GFX Driver Description:", entity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription ?? "N/A");
            // Driver rows appear only for adapters that exist, so a wired-only host lists no WLAN
            // driver.
            if (entity.SystemBlock.OsData.HostNetworks.Wired != null)
            {
                systemInfo.AddItem("LAN Driver Version:", entity.SystemBlock.OsData.HostNetworks.Wired.Version);
            }

            if (entity.SystemBlock.OsData.HostNetworks.Wireless != null)
            {
                systemInfo.AddItem("WLAN Driver Version:", entity.SystemBlock.OsData.HostNetworks.Wireless.Version);
            }

            string Processor = String.Empty;
            string LogicalCPU = String.Empty;
            try
            {
                // The WMI callback fills both strings. Any exception from creating the client or
                // from the call replaces both with "N/A".
                var wmiCluent = new PETSServicesClient(entity, null, null);
                wmiCluent.Using<IWmi>(
                  proxy =>
                  {
                      var wmiParser = new WMIInfoParser(proxy);
                      Processor = wmiParser.OsProcessor;
                      LogicalCPU = wmiParser.OsLogicalCPU;
                  }, 2000, 2);
            }
            catch (Exception)
            {
                Processor = "N/A";
                LogicalCPU = "N/A";
            }
            // A failed query yields "N/A (N/A CPUs)". If the callback never runs and nothing
            // throws, both stay empty and the row reads " ( CPUs)".
            systemInfo.AddItem("Processor", Processor + " (" + LogicalCPU + " CPUs)");

            systemInfo.AddItem("OS Edition:", entity.SystemBlock.OsData.OSEdition);

            systemInfo.AddItem("OS Version:", entity.SystemBlock.OsData.OSVersion);

            systemInfo.AddItem("OS Build Number:", entity.SystemBlock.OsData.BuildNumber);

            systemInfo.AddItem("OS Build Type:", entity.SystemBlock.OsData.BuildType);

            systemInfo.AddItem("OS Physical Memory Size:", entity.SystemBlock.OsData.TotalVisibleMemorySize);

            systemInfo.AddItem("OS Virtual Memory Size:", entity.SystemBlock.OsData.TotalVirtualMemorySize);

            systemInfo.AddItem("OS Architecture:", entity.SystemBlock.OsData.OSArchitecture);

            systemInfo.AddItem("System Directory:", entity.SystemBlock.OsData.SystemDirectory);

            return systemInfo;
        }

        /// <summary>
        /// Reads the static portNumber, so GetConfigReportGeneralInfo must assign it before calling
        /// this.
        /// </summary>
        private static ReportGeneralInfo GetHostSettings(SystemBlock systemBlock)
        {
            ReportGeneralInfo generalSettings = new ReportGeneralInfo("General Host Settings");

            // The user row is added only when a default OS user exists.
            if (systemBlock.OsData.Users.HasDefaultUser)
            {
                generalSettings.AddItem("User Name", systemBlock.OsData.Users.DefaultUser.UserName);
            }

            // Without a default host network, the section holds at most the user name, and no
            // address or port rows are added.
            if (systemBlock.OsData.HostNetworks.HasDefault)
            {
                // Dual-interface systems list both adapters. Wired and Wireless are dereferenced
                // unchecked here, and this branch adds no Port Number row.
                if (systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS ||
                   systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)
                {
                    generalSettings.AddItem("LAN IPv4 Address", systemBlock.OsData.HostNetworks.Wired.Address);
                    generalSettings.AddItem("LAN MAC Address", systemBlock.OsData.HostNetworks.Wired.MacAddress);
                    generalSettings.AddItem("WLAN IPv4 Address", systemBlock.OsData.HostNetworks.Wireless.Address);
                    generalSettings.AddItem("WLAN MAC Address", systemBlock.OsData.HostNetworks.Wireless.MacAddress);
                }
                else if (systemBlock.NetworkSkuData != null && systemBlock.OsData != null)
                {
                    // Single-interface systems list only the matching adapter.
                    if (systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_ONLY)
                    {
                        generalSettings.AddItem("LAN IPv4 Address", systemBlock.OsData.HostNetworks.Wired.Address);
                        generalSettings.AddItem("LAN MAC Address", systemBlock.OsData.HostNetworks.Wired.MacAddress);
                    }
                    else if (systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY)
                    {
                        generalSettings.AddItem("WLAN IPv4 Address", systemBlock.OsData.HostNetworks.Wireless.Address);
                        generalSettings.AddItem("WLAN MAC Address", systemBlock.OsData.HostNetworks.Wireless.MacAddress);
                    }
                    else
                    {
                        // The null-conditional operator passes null values when no Default network
                        // exists, instead of throwing.
                        generalSettings.AddItem("Network Address", systemBlock.OsData.HostNetworks.Default?.Address);
                        generalSettings.AddItem("MAC Address", systemBlock.OsData.HostNetworks.Default?.MacAddress);
                    }
                    // The port row is added for wired-only, wireless-only and other interface
                    // types.
                    generalSettings.AddItem("Port Number", portNumber.ToString());

                }
            }

            return generalSettings;
        }

        private static ReportGeneralInfo GetLowPowerSettings(LowPowerInfo lowPowerInfo, PlatformInfo platformData)
        {
            ReportGeneralInfo generalSettings = new ReportGeneralInfo("Power Settings");

            generalSettings.AddItem("Low Power Enabled", lowPowerInfo.LowPowerEnabled.ToString());

            // The two known multi-state policies are written in upper case, such as S5_S4. Other
            // policies use their enum name.
            if (lowPowerInfo.LowPowerPolicyInBios == LowPowerPolicy.s5_s4)
            {
                generalSettings.AddItem("Low Power Policy", "S5_S4");
            }
            else if (lowPowerInfo.LowPowerPolicyInBios == LowPowerPolicy.s5_s4_s3)
            {
                generalSettings.AddItem("Low Power Policy", "S5_S4_S3");
            }
            else
            {
                generalSettings.AddItem("Low Power Policy", lowPowerInfo.LowPowerPolicyInBios.ToString());
            }


            // The enum is compared by its name, so the value named Unknown is shown as "N/A".
            if (lowPowerInfo.LowPowerSourcePolicy.ToString()== "Unknown")
            {
                generalSettings.AddItem("Low Power Source Policy", "N/A");
            }
            else
            {
                generalSettings.AddItem("Low Power Source Policy", lowPowerInfo.LowPowerSourcePolicy.ToString());
            }


            generalSettings.AddItem("Deep Sx Enabled", lowPowerInfo.DeepSxEnabled.ToString());

            return generalSettings;
        }

        /// <summary>
        /// Gets the aps information.
        /// </summary>
        /// <returns>The aps information.</returns>
        /// <param name="ApsInfo">Aps info.</param>
        public static ReportGeneralInfo GetApsInfo(SystemEntity ApsInfo)
        {
            // A null entity throws ArgumentNullException instead of producing an empty section.
            if (ApsInfo == null)
            {
                throw new ArgumentNullException("ApsInfo");
            }

            ReportGeneralInfo generalInfo = new ReportGeneralInfo("Intel® APS Settings");

            // The manual check runs first, so any type that PowerProviderHelper reports as manual
            // is labelled Manual before the specific APS and TTK matches are tried.
            if (PowerProviderHelper.IsManualProvider(ApsInfo.DeviceBlock.Aps.ProviderType))
            {
                generalInfo.AddItem("Power Provider", "Manual");
            }
            else if (ApsInfo.DeviceBlock.Aps.ProviderType == PowerProviderType.APS2)
            {
                generalInfo.AddItem("Power Provider", "Intel(R) APS 2");
            }
            else if (ApsInfo.DeviceBlock.Aps.ProviderType == PowerProviderType.APS3)
            {
                generalInfo.AddItem("Power Provider", "Intel(R) APS 3");
            }
            else if (ApsInfo.DeviceBlock.Aps.ProviderType == PowerProviderType.TTK2Device)
            {
                generalInfo.AddItem("Power Provider", "Intel(R) TTK 2");
            }
            else
            {
                generalInfo.AddItem("Power Provider", "Unknown");
            }

            // Timing rows appear only for automated providers. Each value is divided by 1000.0, so
            // 2500 becomes "2.5", formatted with the current culture's decimal separator.
            if (PowerProviderHelper.IsAutomatedProvider(ApsInfo.DeviceBlock.Aps.ProviderType))
            {
                generalInfo.AddItem("PETS power provider Tracer", ApsInfo.DeviceBlock.Aps.APSRefreshEnabled.ToString());
                generalInfo.AddItem("PETS power provider Refresh Frequency", (ApsInfo.DeviceBlock.Aps.APSRefreshFrequencyInMilliSeconds / 1000.0).ToString());
                generalInfo.AddItem("Clear CMOS Delay after First G3", (ApsInfo.DeviceBlock.Aps.ApsConfiguration.ClearCmosDelayAfterFirstG3 / 1000.0).ToString());
                generalInfo.AddItem("Clear CMOS Delay after Second G3", (ApsInfo.DeviceBlock.Aps.ApsConfiguration.ClearCmosDelayAfterSecondG3 / 1000.0).ToString());
                generalInfo.AddItem("Short Reset Delay", (ApsInfo.DeviceBlock.Aps.ApsConfiguration.ShortResetHoldTime / 1000.0).ToString());
                generalInfo.AddItem("Short Power Button Delay", (ApsInfo.DeviceBlock.Aps.ApsConfiguration.ShortPowerHoldTime / 1000.0).ToString());
                generalInfo.AddItem("Power Button Override Delay", (ApsInfo.DeviceBlock.Aps.ApsConfiguration.UnconditionalPowerHoldTime / 1000.0).ToString());
            }

            return generalInfo;
        }

        /// <summary>
        /// Builds a standalone TXE section from a TxeInformation, using the same "N/A" fallbacks as
        /// the TXE rows in GetSystemInfo.
        /// </summary>
        private static ReportGeneralInfo GetTxeInfo(TxeInformation txeInformation)
        {
            ReportGeneralInfo txeInfo = new ReportGeneralInfo("TXE Information");

                txeInfo.AddItem("FW Version:", txeInformation.FirmwareVersion ?? "N/A");
                txeInfo.AddItem("Gbe Version:", txeInformation.GbeVersion ?? "N/A");
                txeInfo.AddItem("SOC Version:", txeInformation.SOCVersion ?? "N/A");
                txeInfo.AddItem("TEXI Driver Version:", txeInformation.TXEIDriverVersion ?? "N/A");

            return txeInfo;
        }

        /// <summary>
        /// Reads MeUsers.DefaultUser, MeBlock networks and the host wireless adapter without null
        /// checks.
        /// </summary>
        private static ReportGeneralInfo GetMeInfo(MeEntity meBlock)
        {
            ReportGeneralInfo meSettings = new ReportGeneralInfo("Intel® ME Settings");

            // User Name
            meSettings.AddItem("User Name", meBlock.MeBlock.MeUsers.DefaultUser.UserName);

            // For dual-interface systems, the LAN address comes from the ME block's default
            // network and may be null, while the WLAN address comes from the host OS wireless
            // adapter.
            if (meBlock.SystemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)
            {
                meSettings.AddItem("LAN IPv4 Address", meBlock.MeBlock.Networks.Default?.Address);
                meSettings.AddItem("WLAN IPv4 Address", meBlock.SystemBlock.OsData.HostNetworks.Wireless.Address);
            }
            else if (meBlock.MeBlock.MEPlatformSize == PlatformSize.corporate)
            {
                // For corporate platforms without dual interfaces, wired-only shows the LAN
                // address and any other interface shows the WLAN address. Other non-dual platform
                // sizes get no address rows.
                if (meBlock.SystemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_ONLY)
                {
                    meSettings.AddItem("LAN IPv4 Address", meBlock.MeBlock.Networks.Default?.Address);
                }
                else
                {
                    meSettings.AddItem("WLAN IPv4 Address", meBlock.SystemBlock.OsData.HostNetworks.Wireless.Address);
                }
            }

            // TCP retransmission is reported for every interface type except wired-only.
            if (meBlock.SystemBlock.NetworkSkuData.SupportedNetworkInterface != SupportedNetworkInterfaces.WIRED_ONLY)
            {
                meSettings.AddItem("TCP Data Retransmission", meBlock.MeBlock.TCPDataRetransmission.ToString());
            }

            return meSettings;
        }
    }
}
