/*
 * Test block that passes when the TXE firmware version in the configured TXE entity is present and
 * is not "N/A", and fails otherwise. Exec first passes the entity to
 * RemoteSutInformation.UpdateTxeInformation, then reads TXEBlock.TXEInfo.FirmwareVersion from it.
 * On both outcomes it logs the firmware status for the system entity, unless an abort is pending.
 */
using ConfigCore.DataStructure;
using ConfigCore.DataStructure.Entiteis;
using ConfigTxe.DataStructures.Entities;
using Intel.PeTS.TDK;
using Microsoft.Win32;
using RemoteUtils;
using Utils.ResultsLog;

namespace PITxe
{
    /// <summary>
    /// This test is verifying the version of the TXE FW.
    /// </summary>
    [TestBlock(Name = "GetCoreVersionByHost", Description = @"Check the Txe FW version", Manual = false)]
    public class GetCoreVersionByHost : StoppableTB, ITestBlock
    {
        private TxeEntity _confiTxeEntity;
        /// <summary>
        /// The TXE config
        /// </summary>
        [ConfigMember]
        public TxeEntity ConfigTxeEntity
        {
            get
            {
                return _confiTxeEntity;
            }
            set
            {
                _confiTxeEntity = value;
            }
        }

        /// <summary>
        /// System configuration
        /// </summary>
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Runs before FirmwareVersion is read, so the version checked below is whatever the
            // entity holds after this call.
            RemoteUtils.RemoteSutInformation.UpdateTxeInformation(_confiTxeEntity);

            string FWVersion = _confiTxeEntity.TXEBlock.TXEInfo.FirmwareVersion;

            // Empty and the literal "N/A" both count as no version: the step logs "N/A" and fails.
            if (string.IsNullOrEmpty(FWVersion) || FWVersion.Equals("N/A"))
            {
                logger.LogActionAndResult(@"FW Version:", "N/A");
                if (!AbortPending)
                {
                    Power.FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity);
                }
                return false;
            }
            logger.LogActionAndResult(@"Verifying CoreVersion", @"Passed successfully. CoreVersion: " + FWVersion);
            // Firmware status is logged on the pass path just as on the fail path, and is skipped
            // on both when an abort is pending.
            if (!AbortPending)
            {
                Power.FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity);
            }
            return true;
        }
    }
}
