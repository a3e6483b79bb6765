/*
 * Asks the PETS power provider whether the system is in S3 and returns that answer, logging S3 as
 * on or off. When the check fails, it also reads and logs the actual system state for diagnosis.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Power;

namespace PIPower
{
    /// <summary>
    /// Check if System is in S3 using PETS power provider
    /// </summary>
    [TestBlock(Name = "CheckS3", Description = "Check if System is in S3 using PETS power provider")]
    public class TBCheckS3 : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Get PlatformSignals Signal (PETS power provider)", string.Empty);
            var result = PetsPowerProvider.CurrentProvider.IsSystemInState(PowerDataStructure.SystemState.S3);

            logger.LogAction("Check S3 Signal");
            if (result)
            {
                logger.LogResult("S3 = On");
                result = true;
            }
            else
            {
                logger.LogResult("S3 = Off");
                result = false;
                // The extra state query is made only on failure, so a passing run makes a single
                // provider call.
                var state = PetsPowerProvider.CurrentProvider.GetSystemState();
                logger.LogActionAndResult("Actual power State:", state.ToString());
            }
            return result;
        }
    }
}
