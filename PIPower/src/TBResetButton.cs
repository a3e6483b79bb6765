using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Power;

namespace PIPower
{
    /// <summary>
    /// Simulate a Reset Button Press on SUT using PETS power provider
    /// </summary>
    [TestBlock(Name = "ResetButton", Description = "Simulate a Reset Button Press on SUT using PETS power provider")]
    public class TBResetButton : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Performing Reset Button (PETS power provider)");
            // Always returns true; an exception from the press goes to the caller uncaught.
            PetsPowerProvider.CurrentProvider.ShortResetButton();
            logger.LogResult("Success");
            return true;
        }
    }
}
