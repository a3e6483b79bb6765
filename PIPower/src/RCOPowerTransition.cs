using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using Utils.ResultsLog;
using Amt;
using ConfigMe.DataStructure.Blocks;
using HLAPI;
using Intel.Manageability;
using Intel.Manageability.Power;

namespace PIPower
{
    #region RCOPowerTransition

    /// <summary>
    /// This testblock performs Remote Control power transitions
    /// </summary>
    /// <description>
    /// <para>The test block sends the command to the SUT and then exits without verifying the command.</para>
    /// </description>
    [TDK.TestBlock(Name = "RCOPowerTransition", Description = "Perform a specified power transition by sending Remote Control Command to the SUT")]
    class RCOPowerTransition : ITestBlock
    {
        #region Public attributes
        
        /// <summary>
        /// Gets or sets the power transition to perform.
        /// </summary>
        public PowerTransition PowerTransition { get; set; }

        /// <summary>
        /// Gets or sets a predefined MEBlock object structure.
        /// </summary>
        [TDK.ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        #endregion


        /// <summary>
        /// Executes the TB logic.
        /// </summary>
        /// <param name="logger">An object which responsible to log results.</param>
        /// <returns>True if execution succeeded.</returns>
        public bool Exec(ref IResultLogger logger)
        {
            //Create instance from amt sdk for power transition
            using(IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx(null, false)))
            {
                // The command is sent without waiting for the state to change. Success only means
                // the call did not throw.
                logger.LogAction("Performing Remote Control - {0}", PowerTransition.ToString());
                switch (PowerTransition)
                {
                    // Each transition maps to a different call: G3 to power cycle, S3 to reset, S0
                    // to power up, and S5 to power down.
                    case PowerTransition.POWER_TRANSITION_G3:
                        {
                            instance.Power.PowerCycle();
                            break;
                        }
                    case PowerTransition.POWER_TRANSITION_S3:
                        {
                            instance.Power.Reset();
                            break;
                        }
                    case PowerTransition.POWER_TRANSITION_S0:
                        {
                            instance.Power.Powerup();
                            break;
                        }
                    case PowerTransition.POWER_TRANSITION_S5:
                        {
                            instance.Power.PowerDown();
                            break;
                        }
                    // Any other transition value fails the block without sending a command. The
                    // using block still disposes the instance.
                    default:
                        {
                            logger.LogResult("The specified power transition is not supported");
                            return false;
                        }
                }
                logger.LogResult("Success");
            }
            return true;
        }

    }
    #endregion
}
