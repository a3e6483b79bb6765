/*
 * Extracts a platform id from multi-line text and fails when the id is missing or equals one of
 * two rejected values. All whitespace is removed from each line, and the line is searched for the
 * label UniqueplatformID. The rest of that line, with colons removed, is taken as the id.
 */
using Intel.PeTS.TDK;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Utils.ResultsLog;

namespace PIUFS
{
    /// <summary>
    /// Check Platform Id
    /// </summary>
    [TestBlock(Name = "CheckPlatformId", Description = "Check if Platform Id is valid or not")]
    public class TBCheckPlatformId : ITestBlock
    {
        /// <summary>
        /// An id equal to either of these exact strings is rejected; the comparison is
        /// case-sensitive.
        /// </summary>
        private const string INVALID_UUID_1 = "00000000000000000000000000000000";
        private const string INVALID_UUID_2 = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
        #region Properties

        /// <summary>
        /// Input to be checked
        /// </summary>
        public string Input { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            string devicePath = "UniqueplatformID";
            logger.LogActionAndResult("Check platform id", "Start");
            #region Input checking
            if (string.IsNullOrEmpty(Input))
            {
                logger.LogActionAndResult("Check platform id fail", "Input value is empty");
                return false;
            }
            #endregion
            string platformIdValue = string.Empty;
            // Lines are split on Environment.NewLine only, and empty lines are dropped.
            var lines = Input.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                // Whitespace is removed first so that spacing inside the label does not matter;
                // e.g. 'Unique platform ID : 1234 ABCD' becomes 'UniqueplatformID:1234ABCD'.
                string trimmedText = Regex.Replace(line, @"\s+", "");
                if (trimmedText.Contains(devicePath))
                {                    
                    // With colons removed, the text after the first occurrence of the label is the
                    // id, '1234ABCD' in that example. The label match is case-sensitive, and when
                    // several lines carry the label the last one wins.
                    trimmedText = Regex.Replace(trimmedText, @":", "");
                    int startIndex = trimmedText.IndexOf(devicePath) + devicePath.Length;
                    int valueLength = trimmedText.Length - startIndex;
                    platformIdValue = trimmedText.Substring(startIndex, valueLength);
                }
            }

            if (string.IsNullOrEmpty(platformIdValue))
            {
                logger.LogActionAndResult("Check platform id fail", "Input does not contian platform Id {0}", Input);
                return false;
            }
            if (platformIdValue == INVALID_UUID_1 || platformIdValue == INVALID_UUID_2)
            {
                logger.LogActionAndResult("Check platform id fail", "Invalid platfrm Id value {0}", platformIdValue);
                return false;
            }
            logger.LogActionAndResult("Check platform id complete", "Platform id value {0} is valid", platformIdValue);
            return true;
        }
        #endregion
    }
}
