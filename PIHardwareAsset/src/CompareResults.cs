/*
 * Compares two text results exactly and logs whether they match, labelling each result with its
 * tag name. Exec returns the comparison outcome. Callers set all four properties first, and the
 * tag names are used only in log text.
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
    [TestBlock(Name = "CompareResults", Description = "Compare results of two previos teststeps", Manual = false)]
    public class CompareResults : ITestBlock
    {
        public string FirstTagName { get; set; }
        public string SecondTagName { get; set; }
        public string FirstCompared { get; set; }
        public string SecondCompared { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Comparing input strings");
            if (string.IsNullOrEmpty(FirstCompared) || string.IsNullOrEmpty(SecondCompared))
                throw new Exception("Results for comparison were not found");

            // Nothing is trimmed here, so "abc" and "abc " differ. The comparison is ordinal and
            // case-sensitive.
            bool result = FirstCompared.Equals(SecondCompared);

            if (!result)
            {
                logger.LogResult(string.Format("Results of {0} and {1} are not equal.", FirstTagName, SecondTagName));
                logger.LogAction("Retrieving first record");
                // A null tag name adds nothing, so the header becomes "------" followed by the
                // record.
                logger.LogResult("---" + FirstTagName + "---" + "\r\n" + FirstCompared);
                logger.LogAction("Retrieving second record");
                logger.LogResult("---" + SecondTagName + "---" + "\r\n" + SecondCompared);
            }
            else
                logger.LogResult(string.Format("Results of {0} and {1} are equal.", FirstTagName, SecondTagName));

            return result;
        }
    }
}
