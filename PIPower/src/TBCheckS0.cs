/*
 * Checks once, without polling, whether the PETS power provider reports S0 and returns that
 * answer; when it does not, it also logs the actual system state.
 */
using System.ComponentModel;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using Power;
using PowerDataStructure;

namespace PIPower
{
    /// <summary>
    /// Check if System is in S0 using PETS power provider 
    /// </summary>
    [TestBlock(Name = "CheckS0", Description = "Check if System is in S0 using PETS power provider")]
    public class TBCheckS0 : ITestBlock
    {

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Get PlatformSignals Signal", "Start checking using (PETS power provider)");

            bool isS0 = PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S0);

            logger.LogAction("Check S0 Signal");

            if (isS0)
            {
                logger.LogResult("S0 = On");
                isS0 = true;
            }
            else
            {
                logger.LogResult("S0 = Off");
                isS0 = false;

                // The actual state is read from the provider only on this failing path.
                logger.LogActionAndResult("Actual power State:", PetsPowerProvider.CurrentProvider.GetSystemState().ToString());
            }

            return isS0;
        }
    }
}
