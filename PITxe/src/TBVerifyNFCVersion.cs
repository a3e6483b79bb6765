/*
 * Test block that reads the NFC firmware version through TXEInfo on the SUT and passes only when a
 * real, nonzero version string comes back.
 */
using ConfigTxe.DataStructures.Entities;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.ResultsLog;

namespace PITxe
{
    /// <summary>
    /// This class will "Verify the version of the NFC FW" test step.
    /// </summary>
    [TestBlock(Name = "VerifyNFCVersion", Description = @"Check the NFC FW version using TXEInfo", Manual = false)]
    class TBVerifyNFCVersion : ITestBlock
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
        /// TBVerifyNFCVersion test step execute
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting NFC FW Version");
            
            // The entity is passed by ref, so the call may reassign _confiTxeEntity. The
            // ConfigTxeEntity property then returns whatever the call left there.
            string NFCFWVersion = RemoteUtils.RemoteSutInformation.GetNFCVersionFromTxeInfo(ref _confiTxeEntity);

            // Empty or "N/A" means the version could not be read at all.
            if (string.IsNullOrEmpty(NFCFWVersion) || NFCFWVersion.Equals("N/A"))
            {
                logger.LogResult("Failure: Unable to get NFC FW version: N/A");
                return false;
            }
            else if (NFCFWVersion.Equals("0.0"))
            {
                // A version of exactly "0.0" was read but still counts as a failure.
                logger.LogResult("Failure: NFC FW Version is: " + NFCFWVersion.ToString());
                return false;
            }
            // Any other string passes. No format check is made, so for example "1.2" and "abc"
            // both succeed.
            logger.LogResult("Success: NFC FW Version is: " + NFCFWVersion.ToString());
            return true;
           
        }

    }
}
