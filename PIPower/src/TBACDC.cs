/*
 * Switches the power source of the system under test to ACDC through the current PETS power
 * provider and records "ACDC" in AState. Exceptions are logged in the same way as in the AC block
 * and give false.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Power;
using System;

namespace PIPower
{
    /// <summary>
    /// Move SUTs power source to ACDC using PETS power provider
    /// </summary>
    [TestBlock(Name = "ACDC", Description = "Move SUTs power source to ACDC using PETS power provider")]
    public class TBACDC : ITestBlock
    {
        public string AState { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Performing ACDC (PETS power provider)");
                PetsPowerProvider.CurrentProvider.SetPowerSource(PowerDataStructure.PowerSource.ACDC);
                // Written only after the provider call returns, so a throwing switch leaves the
                // previous AState value in place.
                AState = "ACDC";
                logger.LogResult("Success");
                return true;
            }
            catch (Exception ex)
            {
                // Braces are swapped for parentheses so the exception text cannot be mistaken for
                // format placeholders.
                var msg = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                if (logger.WaitingAction) logger.LogResult(msg);
                else logger.LogActionAndResult("Error has been found while running the Test Step", msg);
                return false;
            }
        }
    }
}
