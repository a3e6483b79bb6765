/*
 * Presses the SUT power button through the current PETS power provider after an optional pre-S0
 * delay. A ButtonDelay of zero gives a short press, and any other value is used as the hold time
 * for a timed press. The step returns true unless the provider throws.
 */
using Intel.PeTS.TDK;


using Power;

using Utils;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Blocks;
using log4net;
using PIGeneral;

namespace PIPower
{
    #region Test Block: Power Button

    [TestBlock(Name = "PowerButton", Description = "Simulate a Power Button on SUT using PETS power provider")]
    public class TBPowerButton : StoppableTB, ITestBlock
    {
        #region Properties

        public double ButtonDelay { get; set; }
        public double PreS0TransitionDelay { get; set; }

        #endregion
        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {

            if (PreS0TransitionDelay > 0)
            {
                logger.LogActionAndResult("Delay Before moving to S0", $"{PreS0TransitionDelay / Const.SECOND} seconds");
                Wait((int)PreS0TransitionDelay);
            }
            // Zero is detected by comparing string forms. A ButtonDelay of 1500 is logged as 1.5
            // sec and passed as 1500, and the int cast drops fractions, so 1500.7 also becomes
            // 1500.
            if (ButtonDelay.ToString() == 0.ToString())
            {
                logger.LogAction("Performing Short Power Button (PETS power provider)");
                PetsPowerProvider.CurrentProvider.ShortPowerButton();
            }
            else
            {
                logger.LogAction("Performing Power Button (PETS power provider) with {0} sec Press Delay", ButtonDelay / 1000.0);
                PetsPowerProvider.CurrentProvider.PowerButton((int)ButtonDelay);
            }

            logger.LogResult("Success");

            return true;
        }
        #endregion
    }
    #endregion
}
