/*
 * Builds a plain-text summary of a system under test from its configuration entity. SutInfo
 * refreshes ME and platform data remotely for Windows systems, refuses Android with a fixed
 * message, and then formats. GetInfoString can also be called directly to format whatever data the
 * entity already holds. The Windows report lists firmware, driver, BIOS and OS fields, while the
 * Android report lists only ME firmware versions.
 */
using ConfigCore.DataStructure.Entiteis;
using static ConfigCore.DataStructure.Info.OsInfo;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;
using System;
using System.Text;

namespace SPC
{
    public static class SharedInfo
    {
        /// <summary>
        /// Throws on a null entity, and refreshes Windows entities first. OS types other than
        /// Windows and Android are formatted without a refresh and come back as an empty string.
        /// </summary>
        public static string SutInfo(SystemEntity systemEntity)
        {
            if (systemEntity == null)
                throw new ArgumentNullException(nameof(systemEntity));

            if (systemEntity.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.Windows)
                UpdateEntities(systemEntity);
            else if (systemEntity.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.Android)
                return "Unable to retrieve Information. Android is not supported";

            return GetInfoString(systemEntity);
        }

        /// <summary>
        /// Requires an MeEntity and throws a plain Exception otherwise, so a Windows SystemEntity
        /// without ME data fails SutInfo. ME information is refreshed before platform information.
        /// </summary>
        private static void UpdateEntities(SystemEntity _entity)
        {
            if (!(_entity is MeEntity))
                throw new Exception("Unable to cast to system entity while trying to retrieve Platform information");

            RemoteSutInformation.UpdateMeInformation(_entity as MeEntity);
            RemoteSutInformation.UpdatePlatformInfomation(_entity);
        }

        /// <summary>
        /// Formats without refreshing and returns an empty string for OS types other than Windows
        /// and Android.
        /// </summary>
        public static string GetInfoString(SystemEntity _entity)
        {
            if (_entity == null)
                throw new ArgumentNullException(nameof(_entity));

            string listInfo = string.Empty;

            if (_entity.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.Windows)
                listInfo = GetInfoFromWindowsOS(_entity);
            else if (_entity.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.Android)
                listInfo = GetInfoFromAndroidOS(_entity);

            return listInfo;
        }

        private static string GetInfoFromWindowsOS(SystemEntity systemEntity)
        {
            if (systemEntity == null)
                return "Unable to retrieve System information from config. Please Refresh the data";

            // The ME block is looked up by type in the entity's block collection; without it, the
            // report is replaced by a refresh prompt.
            MeBlock meBlock = systemEntity.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;

            if (meBlock == null)
                return "Unable to retrieve System information from config. Please Refresh the data";

            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("SUT Information");
            stringBuilder.AppendLine("=============");
            // Each field shows "N/A" when its value is null or empty.
            stringBuilder.AppendLine(string.Format("Firmware Version: {0}", string.IsNullOrEmpty(meBlock.MeInfo.FirmwareVersion) ? "N/A" : meBlock.MeInfo.FirmwareVersion));
            stringBuilder.AppendLine(string.Format("Configuration State: {0}", string.IsNullOrEmpty(meBlock.MeInfo.ProvisioningState) ? "N/A" : meBlock.MeInfo.ProvisioningState));
            stringBuilder.AppendLine(string.Format("FQDN: {0}", string.IsNullOrEmpty(meBlock.MeInfo.Fqdn) ? "N/A" : meBlock.MeInfo.Fqdn));

            MeEntity me = systemEntity as MeEntity;
            // The MEBx line appears only for an MeEntity whose platform size is not AMT.
            if (me != null && me.MeBlock.MEPlatformSize != PetsPowerDataStructure.PlatformSize.AMT)
            {
                stringBuilder.AppendLine(string.Format("MEBx Version: {0}", string.IsNullOrEmpty(meBlock.MeInfo.MEBxVersion) ? "N/A" : meBlock.MeInfo.MEBxVersion));
            }
            stringBuilder.AppendLine(string.Format("LMS Version: {0}", string.IsNullOrEmpty(meBlock.MeInfo.LmsVersion) ? "N/A" : meBlock.MeInfo.LmsVersion));
            stringBuilder.AppendLine(string.Format("MEI Driver Version: {0}", string.IsNullOrEmpty(meBlock.MeInfo.MeiVersion) ? "N/A" : meBlock.MeInfo.MeiVersion));
            stringBuilder.AppendLine(string.Format("BIOS Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.PlatformData.Bios.BiosVersionString) ? "N/A" : systemEntity.SystemBlock.PlatformData.Bios.BiosVersionString));
            // EC FW Version is printed as is, with no "N/A" substitution, so a null or empty value
            // shows as blank.
            stringBuilder.AppendLine(string.Format("EC FW Version: {0}", systemEntity.SystemBlock.PlatformData.Bios.ECFWVersion));
            stringBuilder.AppendLine(string.Format("GFX Driver Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion) ? "N/A" : systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion));
            stringBuilder.AppendLine(string.Format("GFX Driver Description: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription) ? "N/A" : systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription));
            // The wired and wireless lines are written only when those network objects exist; a
            // missing one is left out rather than shown as "N/A".
            if (systemEntity.SystemBlock.OsData.HostNetworks.Wired != null)
            {
                stringBuilder.AppendLine(string.Format("LAN Driver Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.HostNetworks.Wired.Version) ? "N/A" : systemEntity.SystemBlock.OsData.HostNetworks.Wired.Version));
                stringBuilder.AppendLine(string.Format("FXVL LAN Driver Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.HostNetworks.Wired.FXVLVersion) ? "N/A" : systemEntity.SystemBlock.OsData.HostNetworks.Wired.FXVLVersion));
            }
            if (systemEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
            {
                stringBuilder.AppendLine(string.Format("WLAN Driver Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Version) ? "N/A" : systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Version));
            }
            stringBuilder.AppendLine(string.Format("OS Edition: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.OSEdition) ? "N/A" : systemEntity.SystemBlock.OsData.OSEdition));
            stringBuilder.AppendLine(string.Format("OS Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.OSVersion) ? "N/A" : systemEntity.SystemBlock.OsData.OSVersion));
            stringBuilder.AppendLine(string.Format("OS Build Number: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.BuildNumber) ? "N/A" : systemEntity.SystemBlock.OsData.BuildNumber));
            stringBuilder.AppendLine(string.Format("OS Build Type: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.BuildType) ? "N/A" : systemEntity.SystemBlock.OsData.BuildType));
            stringBuilder.AppendLine(string.Format("OS Architecture: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.OSArchitecture) ? "N/A" : systemEntity.SystemBlock.OsData.OSArchitecture));
            stringBuilder.AppendLine(string.Format("OS Physical Memory Size: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.TotalVisibleMemorySize) ? "N/A" : systemEntity.SystemBlock.OsData.TotalVisibleMemorySize));
            stringBuilder.AppendLine(string.Format("OS Virtual Memory Size: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.TotalVirtualMemorySize) ? "N/A" : systemEntity.SystemBlock.OsData.TotalVirtualMemorySize));
            stringBuilder.AppendLine(string.Format("System Directory: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.SystemDirectory) ? "N/A" : systemEntity.SystemBlock.OsData.SystemDirectory));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Uses the same block lookup and refresh prompt as the Windows report, but lists only the
        /// main, NFTP and FITC firmware versions.
        /// </summary>
        private static string GetInfoFromAndroidOS(SystemEntity systemEntity)
        {
            if (systemEntity == null)
                return "Unable to retrieve System information from config. Please Refresh the data";

            MeBlock meBlock = systemEntity.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;

            if (meBlock == null)
                return "Unable to retrieve System information from config. Please Refresh the data";

            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("SUT Information");
            stringBuilder.AppendLine("=============");
            stringBuilder.AppendLine(string.Format("Firmware Version: {0}", string.IsNullOrEmpty(meBlock.MeInfo.FirmwareVersion) ? "N/A" : meBlock.MeInfo.FirmwareVersion));
            stringBuilder.AppendLine(string.Format("NFTP Firmware Version: {0}", string.IsNullOrEmpty(meBlock.MeInfo.NFTPFirmwareVersion) ? "N/A" : meBlock.MeInfo.NFTPFirmwareVersion));
            stringBuilder.AppendLine(string.Format("FITC Firmware Version: {0}", string.IsNullOrEmpty(meBlock.MeInfo.FITCFirmwareVersion) ? "N/A" : meBlock.MeInfo.FITCFirmwareVersion));
            return stringBuilder.ToString();
        }
    }
}
