/*
 * Implements a test block that refreshes ME information over a chosen host network and exposes the
 * firmware core version read afterwards. Exec picks an address according to HostNetwork and calls
 * RemoteSutInformation.UpdateMeInformation. It then reads
 * ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion, derives a two-part ShortVersion, and logs
 * firmware status before passing.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Power;
using PowerDataStructure;
using RemoteUtils;
using System;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "GetCoreVersionByHost", Description = "Get FW Core Version By Host")]
    class TBGetCoreVersionByHost : ITestBlock
    {
        /// <summary>
        /// Get or set Host network connection
        /// </summary>
		public ConfigCore.DataStructure.Info.NetworkInterface HostNetwork { get; set; }
        
        /// <summary>
        /// Get or set configuration of SUT
        /// </summary>
		[ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }
     
        /// <summary>
        /// Get or set configuration of SUT and ME
        /// </summary>
		[ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }

        private MeEntity _configMeEntity;

        /// <summary>
        /// Get or set core version
        /// </summary>
        public string CoreVersion { get; set; }

        /// <summary>
        /// Get or set Short version
        /// </summary>
        public string ShortVersion { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            string remoteAddress = null;

            // Default refreshes ME information without an explicit address, while LAN and WLAN
            // take the host wired or wireless address from the SUT record. Any other HostNetwork
            // value leaves remoteAddress null and ends in the failure branch below.
            if (HostNetwork == ConfigCore.DataStructure.Info.NetworkInterface.Default)
            {
                RemoteSutInformation.UpdateMeInformation(_configMeEntity);
            }
            else
            {
                if (HostNetwork == ConfigCore.DataStructure.Info.NetworkInterface.LAN)
                {
                    remoteAddress = _configMeEntity.SystemBlock.OsData.HostNetworks.Wired.Address;
                }
                else if (HostNetwork == ConfigCore.DataStructure.Info.NetworkInterface.WLAN)
                {
                    remoteAddress = _configMeEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                }

                if (!string.IsNullOrEmpty(remoteAddress))
                {
                    RemoteSutInformation.UpdateMeInformation(_configMeEntity, remoteAddress);
                }
                else
                {
                    logger.LogActionAndResult("Try to get network address", "Failed");
                    return false;
                }
            }

            try
            {
                // Read after the refresh call above, from the same ConfigMeEntity instance that
                // was passed to it. An empty, whitespace-only or "N/A" value counts as no version.
                CoreVersion = ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion;
                if (string.IsNullOrEmpty(CoreVersion) || string.IsNullOrWhiteSpace(CoreVersion) || CoreVersion.Trim() == "N/A")
                {
                    logger.LogActionAndResult("Verifying CoreVersion", "Failed, could not get the core version");
                    return false;
                }

                // ShortVersion is set only when there are at least three dot-separated parts, so
                // "11.8.50.3425" gives "11.8". A two-part value such as "11.8" leaves ShortVersion
                // unchanged.
                string[] cvSplit = CoreVersion.Split('.');
                if (cvSplit.Length > 2)
                {
                    ShortVersion = (cvSplit[0] + "." + cvSplit[1]).Trim();
                }

                logger.LogActionAndResult("Verifying CoreVersion", $"Passed successfully. CoreVersion: {CoreVersion}, Short Version: {ShortVersion}");

                // Firmware status is logged for SystemState.S0 before reporting success; an
                // exception from it is caught below and turns the result into false.
                FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false, SystemState.S0);
                return true;
            }
            catch (Exception ex)
            {
                string failedMessage = ex.Message;
                // If an action is still open on the logger, the error is written as its result;
                // otherwise a separate action/result pair is logged.
                if (logger.WaitingAction)
                {
                    logger.LogResult(failedMessage);
                }
                else
                {
                    logger.LogActionAndResult("Error", failedMessage);
                }
                return false;
            }
        }
    }
}
