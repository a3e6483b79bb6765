/*
 * Switches the SUT's power source to G3 through the current PETS power provider, then waits
 * DelayTime before logging success; the block returns true unless a call throws.
 */
using Intel.PeTS.TDK;

using PetsPowerDataStructure;


using Power;

using PowerDataStructure;


using Utils;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "G3", Description = "Move SUTs power source to G3 using PETS power provider")]
    internal class TBG3 : StoppableTB, ITestBlock
    {
        const int DefaultDelayTime = 12000;
        #region Properties

        public double DelayTime { get; set; }

        #endregion

        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {
            // A DelayTime whose string form is "0" counts as unset and is replaced by 12000, for
            // example 0 becomes 12000 while 0.5 is kept; the property keeps the substituted value
            // afterwards.
            DelayTime = DelayTime.ToString() == 0.ToString() ? DefaultDelayTime : DelayTime;
            logger.LogAction("Performing G3 (PETS power provider)");
            PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.G3);
            logger.LogResult("Success");
            Wait((int)DelayTime);
            return true;
        }
        #endregion
    }
}
