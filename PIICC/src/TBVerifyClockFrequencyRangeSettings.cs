/*
 * Reads the clock range definition records and checks that each range's maximum frequency is not
 * below its minimum, logging the name, usage and bounds of every range. Every range is checked
 * even after one fails. The block fails if any range fails or if retrieval does not report
 * "Passed", and exceptions are rethrown wrapped.
 */
using System;
using Intel.PeTS.TDK;

using UtilsICC.ICC;
using ConfigMe.DataStructure.Entiteis;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "VerifyClockFrequencyRangeSettings", Description = "Verify clock frequency range settings")]
    class TBVerifyClockFrequencyRangeSettings : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils iccUtility = new ICCUtils();
            var testResult = true;

            try
            {
                string status;
                var res = iccUtility.GetClockRangeDefinition(out status);
                // Only the exact text "Passed" counts as success; any other status is logged as
                // the error detail.
                if (status == "Passed") 
                {
                    // An empty collection logs nothing and leaves testResult true.
                    foreach (var clockRange in res) 
                    {
                        logger.LogAction("Getting Clock Range {0}", clockRange.Id);
                        logger.LogResult("Clock Range Name: {0} \n Clock Usage: {1}", clockRange.Name, clockRange.clock_usage);
                        logger.LogAction("Verify if clock frequency range in the Clock Range Definition Record are set correctly.");
                        // Equal bounds pass: max 100 with min 100 passes, while max 99 with min
                        // 100 fails.
                        if (clockRange.frequency_max >= clockRange.frequency_min)
                        {
                            logger.LogResult("Passed, Max frequency {0} and Min frequency is {1}.", clockRange.frequency_max, clockRange.frequency_min);
                        }
                        else 
                        {
                            testResult = false;
                            logger.LogResult("Failed, Max frequency ({0}) is less than Min frequency ({1}).", clockRange.frequency_max, clockRange.frequency_min);
                        }
                    }
                }
                else
                {
                    testResult = false;
                    logger.LogAction("Getting Clock Ranges");
                    logger.LogResult("Failed, Error while trying to get Clock Ranges: \n {0}", status);
                } 
                return testResult;
            }
            catch (Exception e)
            {
                throw new Exception("Error while getting Clock Ranges: \n" + e.Message);
            }
        }
    }
}
