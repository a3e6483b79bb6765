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
    /// to Power off the SUT gracefully
    /// </summary>
    [TestBlock(Name="RCOGraceFulShutDown", Description = "Send Remote Control Command to Power off the SUT gracefully" )]
    public class TBRCOGraceFulShutDown : ITestBlock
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
                //turn off SUT (ME connection)
                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    // The instance is disposed right after the request, before the SUT powers down
                    // and the ME connection may drop.
                    amtInstance.Power.GracefulShutDown();
                    logger.LogActionAndResult("Sending Remote Control - Graceful Shut Down", "Succeeded");
                }
                // True means only that the shutdown command was accepted without an exception. It
                // does not mean the SUT has reached off.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false so that the sequence can continue.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
