/*
 * Reads the firmware lock state of the ICC registers and maps its code to a result: 0 (Default
 * Lock) and 1 (Locked) pass, 2 (All Unlocked) passes with a warning, and any other code fails. A
 * code of -1 marks a retrieval error and is logged with the status text. Exceptions are rethrown
 * wrapped.
 */
using System;
using Intel.PeTS.TDK;

using UtilsICC.ICC;
using ConfigMe.DataStructure.Entiteis;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "VerifyLockMaskConfiguration", Description = "Verify if ICC Registers lock mask is configured correctly (locked, All Unlocked or Default)")]
    class TBVerifyLockMaskConfiguration : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils iccUtility = new ICCUtils();
            var testResult = true;

            try
            {
                string lockStatus;
                var res = iccUtility.GetFWLockState(out lockStatus);
                // -1 is checked before the switch, so the default branch only sees other
                // unexpected codes, such as 3.
                if (res != -1)
                {
                    logger.LogAction("Verify if ICC Registers lock mask is configured correctly (locked, All Unlocked or Default)");
                    switch (res)
                    {
                        case 0: { 
                                logger.LogResult("Passed, ICC Registers lock mask is configured as Default Lock");
                                break; }
                        case 1: { 
                                logger.LogResult("Passed, ICC Registers lock mask is configured as Locked");
                                break; }
                        case 2: { 
                                // Logged as a warning, but testResult stays true.
                                logger.LogResult("Warning, ICC Registers lock mask is configured as All Unlocked");
                                break; }
                        default: { 
                                testResult = false;
                                logger.LogResult("Failed, Unexpected configuration detected.");
                                break; }
                    }
                }
                else 
                {
                    testResult = false;
                    logger.LogAction("Getting ICC Registers lock State:");
                    logger.LogResult("Failed, Error while trying to get ICC Registers lock State: \n {0}", lockStatus);
                }
                return testResult;
            }
            catch (Exception e)
            {
                throw new Exception("Error while getting ICC Registers lock State: \n" + e.Message);
            }
        }
    }
}
