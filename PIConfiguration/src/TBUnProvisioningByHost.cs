/*
 * Unprovisions the ME from the host by calling HeciHostIF.UnProvision and checking the status in
 * the returned configuration response. Any status other than SUCCESS is logged with its value and
 * the step returns false. Exceptions thrown by the call are not caught here.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;

namespace PIConfiguration
{
    [TestBlock(Name = "UnProvisioningByHost", Description = "Unprovisioning Intel(R) ME using HECI command")]
    public class TBUnProvisioningByHost : ITestBlock
    {
        /// <summary>
        /// Unprovision the ME from the host through HECI.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("UnProvisioning By Host", "Start");

            AMTHIMessages.CFG_RESPONSE response = HeciHostIF.UnProvision();
            if (response.Status != AMTHIMessages.AMT_STATUS.SUCCESS)
            {
                logger.LogActionAndResult("UnProvisioning By Host Failed", "Error Status: " + response.Status);
                return false;
            }

            logger.LogActionAndResult("UnProvisioning By Host completed", "Success");
            return true;
        }
    }
}
