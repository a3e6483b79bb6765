/*
 * Test block that updates the injected ME entity from the SUT, builds a text report of firmware,
 * BIOS, driver and network versions from it, and logs pass or fail. Exec calls the two
 * RemoteSutInformation updates first and reads the entity only after them, so that order matters.
 * A null or empty field appears in the report as "N/A". The block fails when the firmware, BIOS or
 * MEI version is empty or "N/A". Any exception is rethrown as a new Exception that carries the
 * original message.
 */
using System;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "LocalAgentMEInfo", Description = "Get ME information by PETS local agent    ")]
    public class LocalAgentMEInfo : ITestBlock
    {
        /// <summary>
        /// Backing field for ConfigMeEntity. Exec reads the entity both through this field and
        /// through the property, and both hold the same object.
        /// </summary>
        private MeEntity _configMeEntity;
        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Trying to retrieve ME Information", "");
            try
            {
                // Both update calls must finish before the report is built, because every value
                // below is read from the entity after they run.
                RemoteSutInformation.UpdateMeInformation(_configMeEntity);
                RemoteSutInformation.UpdatePlatformInfomation(ConfigMeEntity);

                // Each report line ends with "\n\r", not the usual "\r\n". A null or empty field
                // is shown as N/A, so an empty FirmwareVersion gives "Firmware Version = N/A".
                var allInformation = "";
                allInformation += string.Format("Firmware Version = {0}",
                    string.IsNullOrEmpty(ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion)
                        ? "N/A"
                        : ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion) + "\n\r";
                allInformation += string.Format("BIOS Version = {0}",
                    string.IsNullOrEmpty(ConfigMeEntity.SystemBlock.PlatformData.Bios.BiosVersionString)
                        ? "N/A"
                        : ConfigMeEntity.SystemBlock.PlatformData.Bios.BiosVersionString) + "\n\r";
                allInformation += string.Format("Configuration State = {0}",
                    string.IsNullOrEmpty(ConfigMeEntity.MeBlock.MeInfo.ProvisioningState)
                        ? "N/A"
                        : ConfigMeEntity.MeBlock.MeInfo.ProvisioningState) + "\n\r";
                allInformation += string.Format("Fqdn = {0}",
                    string.IsNullOrEmpty(ConfigMeEntity.MeBlock.MeInfo.Fqdn) ? "N/A" : ConfigMeEntity.MeBlock.MeInfo.Fqdn) +
                                  "\n\r";
                allInformation += string.Format("LMS Version = {0}",
                    string.IsNullOrEmpty(ConfigMeEntity.MeBlock.MeInfo.LmsVersion)
                        ? "N/A"
                        : ConfigMeEntity.MeBlock.MeInfo.LmsVersion) + "\n\r";
                allInformation += string.Format("UNS Version= {0}",
                    string.IsNullOrEmpty(ConfigMeEntity.MeBlock.MeInfo.UnsVersion)
                        ? "N/A"
                        : ConfigMeEntity.MeBlock.MeInfo.UnsVersion) + "\n\r";
                allInformation += string.Format("GFX Driver Version= {0}", string.IsNullOrEmpty(ConfigMeEntity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion) ? "N/A" : ConfigMeEntity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion) + "\n\r";
                allInformation += string.Format("GFX Driver Description= {0}", string.IsNullOrEmpty(ConfigMeEntity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription) ? "N/A" : ConfigMeEntity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription) + "\n\r";
                allInformation += string.Format("MEI Driver Version = {0}",
                    string.IsNullOrEmpty(ConfigMeEntity.MeBlock.MeInfo.MeiVersion)
                        ? "N/A"
                        : ConfigMeEntity.MeBlock.MeInfo.MeiVersion) + "\n\r";
                // Wired and Wireless may be null. When an adapter is null its line is left out of
                // the report entirely, rather than shown as N/A.
                if (ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wired != null)
                {
                    allInformation += string.Format("LAN Driver Version = {0}",
                        string.IsNullOrEmpty(ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wired.Version)
                            ? "N/A"
                            : ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wired.Version) + "\n\r";
                }
                if (ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
                {
                    // The WLAN line is the last one when present, and it gets no trailing line
                    // break.
                    allInformation +=
                        string.Format("WLAN Driver Version = {0}",
                            string.IsNullOrEmpty(ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless.Version)
                            ? "N/A"
                            : ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless.Version);
                }

                // Only these three values decide pass or fail. The other fields are reported but
                // not checked.
                string meFwVer = ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion;
                string biosVer = ConfigMeEntity.SystemBlock.PlatformData.Bios.BiosVersionString;
                string meiVer = ConfigMeEntity.MeBlock.MeInfo.MeiVersion;

                // The check also rejects a literal "N/A" stored in the entity, so a value that was
                // already N/A fails the same way as an empty one.
                if (string.IsNullOrEmpty(meFwVer) || meFwVer.Equals("N/A") ||
                    string.IsNullOrEmpty(biosVer) || biosVer.Equals("N/A") ||
                    string.IsNullOrEmpty(meiVer) || meiVer.Equals("N/A"))
                {
                    logger.LogResult("Fail, Unable to retrieve all ME Information. \n\r\n\r" + allInformation, "");
                    return false;
                }
                logger.LogResult("Success, ME Information retrieved. \n\r\n\r" + allInformation, "");
            }
            catch (Exception ex)
            {
                // Any failure is rethrown here instead of returning false, including a null block
                // anywhere in the entity chains above. Only ex.Message is copied into the new
                // exception.
                throw new Exception(
                    "Unable to retrieve SUT information.\n\rIt is possible Intel(R) ME SOL was not installed properly." +
                    "\nException: " + ex.Message);
            }
            // Reached only when all three required versions are present.
            return true;
        }
    }
}
