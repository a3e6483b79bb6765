/*
 * Formats FirstString and SecondString into StringFormat as {0} and {1}, keeps the text in
 * MergeResult and logs it; the method either returns true or throws, never returning false.
 */
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Merge two strings using the given format
    /// </summary>
    [TestBlockAttribute(
        Name = "MergeResults",
        Description = "Merge Two strings",
        Manual = false)]
    class TBMergeResults : ITestBlock
    {
        public string FirstString { get; set; }
        public string SecondString { get; set; }
        public string StringFormat { get; set; }
        public string MergeResult { get; set; }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            try
            {
                logger.LogAction($"Trying to Merge two strings, First String: {FirstString}, Second String: {SecondString}.");
                // For example "{0}-{1}" with "a" and "b" gives "a-b"; a null format or a
                // placeholder above {1} throws and is rewrapped below.
                MergeResult = string.Format(StringFormat, FirstString, SecondString);
                logger.LogResult($"Passed, Merge result: {MergeResult}");
                return true;
            }
            catch (Exception e)
            {
                // Only the message is kept; the inner exception's type and stack are dropped.
                throw new Exception($"An error occurred while tring to merge given strings. Exception: {e.Message}");
            }
        }
    }
}
