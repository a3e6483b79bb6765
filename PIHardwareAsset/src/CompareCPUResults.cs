/*
 * Checks whether two text results match after trimming outer whitespace, and reports the outcome
 * through the logger passed to Exec. The match is returned as the block's pass value, and both
 * properties must be set before Exec runs.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Amt;
using Utils.Exceptions;
using ConfigMe.DataStructure.Blocks;
using log4net;
using log4net.Config;
using Intel.Manageability;


namespace PIHardwareAsset
{
    [TestBlock(Name = "CompareCPUResults", Description = "Compare results of two previos teststeps", Manual = false)]
    public class CompareCPUResults : ITestBlock
    {
        public string FirstCompared { get; set; }
        public string SecondCompared { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Comparing input strings");
            // A null or empty input counts as missing data and throws an exception instead of
            // returning false.
            if (string.IsNullOrEmpty(FirstCompared) || string.IsNullOrEmpty(SecondCompared))
                throw new Exception("Results for comparison were not found");

            // The comparison trims first and then compares ordinally, so " abc\r\n" equals "abc"
            // but "ABC" does not.
            bool result = FirstCompared.Trim().Equals(SecondCompared.Trim());

            if (!result)
            {
                logger.LogResult("Results are not equal.");
                logger.LogAction("Retrieving first record");
                // On a mismatch the untrimmed originals are logged.
                logger.LogResult("--- ---\r\n" + FirstCompared);
                logger.LogAction("Retrieving second record");
                logger.LogResult("--- ---\r\n" + SecondCompared);
            }
            else
                logger.LogResult("Results are equal.");

            return result;
        }
    }
}
