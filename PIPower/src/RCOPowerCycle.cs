/*
 * Power-cycles the system under test with an AMT remote-control command, then waits a set delay so
 * the system can come back before the test goes on. Exec opens the connection from the configured
 * ME block, sends the cycle, disposes the connection, logs and then waits. Any exception from
 * connecting or sending is logged with its message and gives false.
 */
using System;
using Amt;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Perform a Power Cycle by Sending Remote Control Command to the SUT
    /// </summary>
    [TestBlock(Name = "RCOPowerCycle", Description = "Perform a Power Cycle by Sending Remote Control Command to the SUT")]
    public class RCOPowerCycle : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        #region parameters
        public int RestartDelay { get { return _restartDelay; } set { _restartDelay = value; } }
        #endregion

        #region Fields
        /// <summary>
        /// Delay in milliseconds passed to Wait after the command succeeds; it defaults to 15000.
        /// </summary>
        private int _restartDelay = 15000;
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The using block disposes the AMT instance as soon as the command returns, before
                // the log entry and the wait.
                using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx(null)))
                {
                    amtInstance.Power.PowerCycle();
                }
                logger.LogActionAndResult("Sending Remote Control - Power Cycle", "succeeded");

                Wait(_restartDelay);

                // Integer division, so a delay that is not a whole multiple of Const.SECOND is
                // logged truncated.
                logger.LogActionAndResult("Polling timeout for {0} seconds", "Done", _restartDelay / Const.SECOND);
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
