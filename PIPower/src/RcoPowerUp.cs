/*
 * Powers up the system under test with an AMT remote-control command, optionally after a delay and
 * optionally through the wireless address from the ME block. The delay runs before the try block,
 * so it is waited in full even when connecting then fails. Only connection and command errors are
 * caught, logged and turned into false.
 */
using System;
using Amt;
using Intel.Manageability;
using System.ServiceProcess;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Perform Power Up by sending Remote Control Command to the SUT
    /// </summary>
    [TestBlock(Name = "RCOPowerUp", Description = "Perform Power Up by sending Remote Control Command to the SUT")]
    public class RcoPowerUp : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        #region parameters
        /// <summary>
        /// delay time (milliseconds)
        /// </summary>
        public double PreS0TransitionDelay { get; set; }
        public bool UseWirelessAddress { get; set; }
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            // Zero or a negative value skips the wait. For example, 2500 logs "2.5 seconds" and
            // waits 2500 ms, and the int cast drops any fraction of a millisecond.
            if (PreS0TransitionDelay > 0)
            {
                logger.LogActionAndResult("Delay Before moving to S0", String.Format("{0} seconds", PreS0TransitionDelay / 1000.0));
                Wait((int)PreS0TransitionDelay);
            }

            try
            {
                // This default instance is always replaced by one of the two branches below.
                ConnectionInfoEX ci = new ConnectionInfoEX();

                // False picks the ordinary connection, and true asks the ME block for a connection
                // through its wireless address.
                if (UseWirelessAddress == false) ci = ConfigMeBlock.GetConnectionEx(null);
                else ci = ConfigMeBlock.GetConnectionWithWirelessEx(true, null);

                using (var amtInstance = AMTInstanceFactory.CreateEX(ci))
                {
                    amtInstance.Power.Powerup();
                }
                logger.LogActionAndResult("Sending Remote Control - Power Up", "succeeded");
                return true;
            }
            catch (Exception Ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", Ex.Message);
                return false;
            }
        }
    }
}
