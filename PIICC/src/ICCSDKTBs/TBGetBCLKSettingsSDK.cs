/*
 * Reads the BCLK clock settings through the ICC SDK wrapper and checks them against expected
 * values chosen by profile type. It returns true only when the SDK call succeeds and the checked
 * fields match. The Standard profile is judged on frequency alone, while every other profile is
 * judged on its minimum and maximum frequency. The expected SSC value appears in the log but is
 * never compared.
 */
using System;
using Intel.PeTS.TDK;

using UtilsICC.ICCSDK;
using Utils.ResultsLog;

namespace PIICC.ICCSDKTBs{
    [TestBlock(Name = "GetBCLKSettingsSDK", Description = "Checks the settings of BCLK settings depending on the Profile Type")]
    public class TBGetBCLKSettingsSDK : ITestBlock
    {
        /// <summary>
        /// Selects which check runs: STANDARD compares Frequency, and any other value compares
        /// MinFrequency and MaxFrequency.
        /// </summary>
        public ICC_PROFILE ProfileType { get; set; }
        public int Expected_Frequency { get; set; }
        /// <summary>
        /// Only echoed in log messages; no branch compares it with the settings that were read.
        /// </summary>
        public int Expected_SSC { get; set; }
        public int Min_Frequency { get; set; }
        public int Max_Frequency { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            GetICCBCLKSettings getICCBCLKSettings = new GetICCBCLKSettings();
            ICCWrapper.ICC_GET_CLOCK_SETTINGSEx bclkSettings = new ICCWrapper.ICC_GET_CLOCK_SETTINGSEx();
            // Settings and Status are read only after RunICCSDKCommand, so the freshly constructed
            // bclkSettings is simply overwritten.
            getICCBCLKSettings.RunICCSDKCommand();
            bclkSettings = getICCBCLKSettings.Settings;
            if (getICCBCLKSettings.Status == ICC_Status.SUCCESS)
            {
                if (ProfileType == ICC_PROFILE.STANDARD)
                {
                    logger.LogAction("Checking Standard profile Configuration");
                    // The uint and int operands are both widened to long for the comparison, so a
                    // negative Expected_Frequency can never match.
                    if ((UInt32)bclkSettings.Frequency == Expected_Frequency)
                    {
                        logger.LogResult("Passed, Expected : Frequency = {0}, SSC = {1}, \n Real Values: Frequency = {2}, Max_SSC = {3}, SSC_percent ={4}", Expected_Frequency, Expected_SSC, bclkSettings.Frequency, bclkSettings.MaxSscPercent, bclkSettings.SscPercent);
                        return true;
                    }
                    else
                    {
                        logger.LogResult("Failed, Expected : Frequency = {0}, Max_SSC = {1} \n Real Values: Frequency = {2}, Max_SSC = {3}, SSC_percent ={4}", Expected_Frequency, Expected_SSC, bclkSettings.Frequency, bclkSettings.MaxSscPercent, bclkSettings.SscPercent);
                        return false;
                    }
                }
                else if (ProfileType != ICC_PROFILE.STANDARD)
                {
                    logger.LogAction("Checking Adaptive profile Consfiguration");
                    // Both bounds must match exactly; Frequency itself is logged here but not
                    // compared.
                    if ((UInt32)bclkSettings.MinFrequency == Min_Frequency && (UInt32)bclkSettings.MaxFrequency == Max_Frequency )
                    {
                        logger.LogResult("Passed: Expected : Frequency = {0}, SSC = {1}, Min_Frequency = {2}, Max_Frequency = {3} \n Real Values: Frequency = {4}, SSC = {5}, Min_Frequency = {6}, Max_Frequency = {7}, SSC_percent ={8}", Expected_Frequency, Expected_SSC, Min_Frequency, Max_Frequency, bclkSettings.Frequency, bclkSettings.MaxSscPercent, bclkSettings.MinFrequency, bclkSettings.MaxFrequency, bclkSettings.SscPercent);
                        return true;
                    }
                    else
                    {
                        logger.LogResult("Failed, Expected : Frequency = {0}, SSC = {1}, Min_Frequency = {2}, Max_Frequency = {3} \n Real Values: Frequency = {4}, SSC = {5}, Min_Frequency = {6}, Max_Frequency = {7}, SSC_percent ={8}", Expected_Frequency, Expected_SSC, Min_Frequency, Max_Frequency, bclkSettings.Frequency, bclkSettings.MaxSscPercent, bclkSettings.MinFrequency, bclkSettings.MaxFrequency, bclkSettings.SscPercent);
                        return false;
                    }
                }
            }
            // Reached only when the SDK status is not SUCCESS, because every branch above returns.
            logger.LogActionAndResult("Checking ICC profile Configuration", "Failed, {0}", getICCBCLKSettings.ErrorString );
            return false;
        }
    }
}
