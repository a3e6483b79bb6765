/*
 * Reads the current boot mode from BIOS.BootMode, exposes it through BootMode, and can optionally
 * check it against ExpectedMode. Exec always logs the mode it read. With CompareWithExpected set,
 * it logs Matched or Not Matched and returns false on a mismatch; otherwise it returns true.
 */
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "GetBootMode", Description = "Get Boot Mode UEFI or Legacy")]
    internal class TBGetBootMode : ITestBlock
    {
        private string _bootMode = string.Empty;
        private string _expectedMode = string.Empty;
        private bool _compareWithExpected = false;

        /// <summary>
        /// Overwritten by every Exec call, so any configured value is replaced by the value read.
        /// </summary>
        public string BootMode
        {
            get
            {
                return this._bootMode;
            }
            set
            {
                this._bootMode = value;
            }
        }

        public string ExpectedMode
        {
            get
            {
                return this._expectedMode;
            }
            set
            {
                this._expectedMode = value;
            }
        }

        public bool CompareWithExpected
        {
            get
            {
                return this._compareWithExpected;
            }
            set
            {
                this._compareWithExpected = value;
            }
        }

        public bool Exec(ref IResultLogger logger)
        {
            bool res = true;
            this._bootMode = BIOS.BootMode();
            logger.LogActionAndResult("Getting the Boot Mode", this._bootMode);
            if (this._compareWithExpected)
            {
                logger.LogAction("Compare the current Boot Mode with the expected Boot Mode");
                // Ordinal, case-sensitive comparison. With the default empty ExpectedMode, any
                // non-empty boot mode is a mismatch.
                if (!this._expectedMode.Equals(this._bootMode))
                {
                    logger.LogResult("Not Matched : The current is " + this._bootMode + " while the expected is " + this._expectedMode);
                    res = false;
                }
                else
                {
                    logger.LogResult("Matched : The current is " + this._bootMode + " and the expected is " + this._expectedMode);
                }
            }
            // True when no comparison was requested.
            return res;
        }
    }
}
