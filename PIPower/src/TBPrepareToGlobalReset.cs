/*
 * Sends a HECI message asking that the next warm reset be promoted to a global reset. The step
 * returns true if the send does not throw; otherwise it logs the exception text and returns false.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;

namespace PIPower
{
    [TestBlock(Name = "PrepareToGlobalReset", Description = "Prepare To Global Reset via sending a HECI message")]
    internal class TBPrepareToGlobalReset : StoppableTB, ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Send HECI message CBM_PROMOTE_WARM_RST_TO_GRST to promote to execute Reset");
            try
            {                
                HeciHostIF.SendGlobalResetHECI();
                logger.LogResult("Done");
            }
            catch (Exception ex)
            {
                logger.LogResult(ex.Message);
                return false;
            }
            return true;
        }
    }
}
