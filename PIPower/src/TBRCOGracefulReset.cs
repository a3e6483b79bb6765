using System;
using Amt;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// This test step opens ws-man connection to ME of the SUT and sends Remote Control command  
    /// to reset the SUT gracefully
    /// </summary>
    [TestBlock(Name="RCOGracefulReset", Description = "Send Remote Control Command to reset the SUT gracefully" )]
    internal class TBRCOGracefulReset : ITestBlock
    {
        /// <summary>
        /// This block is filled in from the configuration and supplies the WS-Management connection
        /// details of the SUT's ME.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// This is the entry point for this test step. This method is called by TDK at execution time.
        /// </summary>
        /// <param name="logger">The logger object is used to log the return values</param>
        /// <returns>Return true if the test block is executed successfully and false otherwise.</returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The AMT instance is disposed as soon as the command has been sent, so no session
                // stays open while the SUT resets.
                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    amtInstance.Power.GracefulReset();
                    logger.LogActionAndResult("Sending Remote Control - Graceful reset", "Succeeded");
                }
                // True means only that the command was sent without an exception. It does not
                // confirm that the SUT has actually reset.
                return true;
            }
            catch (Exception ex)
            {
                // Connection or command failures are logged and reported as a failed step, not
                // rethrown.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
