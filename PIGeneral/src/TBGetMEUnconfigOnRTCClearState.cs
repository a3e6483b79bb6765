/*
 * Reads one firmware setting through HeciHostIF and publishes it as text for later steps. A failed
 * read returns false. Any value that is read returns true, and only 0 and 1 are mapped to "0" and
 * "1".
 */
using Intel.PeTS.TDK;
using System;
using Utils.Exceptions;
using Utils;
using lanmeNia;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "GetMEUnconfigOnRTCClearState", Description = "Get ME Unconfig On RTC Clear State")]
    class TBGetMEUnconfigOnRTCClearState : ITestBlock
    {
        #region members
        /// <summary>
        /// 0:ME Uncofig On RTC Clear is enabled 
        /// 1:ME Uncofig On RTC Clear is disabled
        /// </summary>
        public string MEUnconfigOnRTCClearState { get; set; }
        #endregion members

        public bool Exec(ref IResultLogger logger)
        {
            uint meUnconfigOnRTCClearState = 0;
            try
            {
                logger.LogAction("Getting 'ME Un-configure On RTC Clear State'");
                // Any exception from the read is logged with its message, and the block returns
                // false without changing the property.
                meUnconfigOnRTCClearState = HeciHostIF.GetUnconfigureOnRTCClearDisableState();
            }
            catch (Exception e)
            {
                logger.LogResult($"Failed - error occurred while trying to get 'ME Un-configure On RTC Clear State'. error details: {e.Message}");
                return false;
            }

            if (meUnconfigOnRTCClearState == 0) //0 = ME Un-configure On RTC Clear is enabled 
            {
                logger.LogResult("'ME Un-configure On RTC Clear State' is enabled");
                MEUnconfigOnRTCClearState = "0";
            }
            else if (meUnconfigOnRTCClearState == 1) //1 = ME Un-configure On RTC Clear is disabled
            {
                logger.LogResult("'ME Un-configure On RTC Clear State' is disabled");
                MEUnconfigOnRTCClearState = "1";
            }
            else
            {
                // Any other value leaves MEUnconfigOnRTCClearState unchanged and still returns
                // true, so later steps must read the property and not the result to detect this
                // case.
                logger.LogResult("'ME Un-configure On RTC Clear State' is unknown");
            }

            return true;
        }
    }
}
