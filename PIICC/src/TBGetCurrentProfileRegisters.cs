/*
 * Fetches the register list of the active ICC profile and stores it in ActiveProfileRegisters
 * whatever the outcome. It logs the list as passed or failed according to the out flag. Exceptions
 * are logged and turned into a false result.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using System;
using UtilsICC.ICC;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "GetCurrentProfileRegisters", Description = "Returns List of ICC registers for the active ICC profile")]
    class TBGetCurrentProfileRegisters : ITestBlock
    {
        public string ActiveProfileRegisters { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils iccUtility = new ICCUtils();
            logger.LogAction("Getting Active ICC Profile registers");
            try
            {
                var testResult = true;
                string currentProfileRegisters = iccUtility.GetCurrentProfileRegisters(out testResult);
                // Assigned before the status check, so on failure the property holds whatever text
                // the utility returned.
                ActiveProfileRegisters = currentProfileRegisters;
                if (testResult)
                {
                    logger.LogResult("Passed, Active profile registers: \n {0}", currentProfileRegisters);
                }
                else
                {
                    logger.LogResult("Failed, Error while getting the active ICC profile registers \n {0}", currentProfileRegisters);
                }
                return testResult;
            }
            catch (Exception e)
            {
                logger.LogResult("Error while getting the active ICC profile registers \n {0}", e.Message);
                return false;
            }
        }
    }
}
