/*
 * Powers down the system under test with an AMT remote-control command over the connection built
 * from the configured ME block. Unlike the power-cycle block, it does not wait afterwards. Any
 * exception is logged with its message and gives false.
 */
using System;
using Amt;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Perform a Power off by Sending Remote Control Command to the SUT
    /// </summary>
    [TestBlock(Name = "RCOPowerOff", Description = "Perform a Power off by Sending Remote Control Command to the SUT")]
    public class RCOPowerOff : ITestBlock
    {
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // A failure to build the connection lands in the catch below in the same way as a
                // failure of the command itself.
                using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx(null)))
                {
                    amtInstance.Power.PowerDown();
                }
                logger.LogActionAndResult("Sending Remote Control - Power Down", "succeeded");
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
