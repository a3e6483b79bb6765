/*
 * Sends one BCLK clock settings request through the ICC SDK wrapper, built from the four input
 * properties, and reports the outcome. The properties are copied into an ICC_SET_CLOCK_SETTINGSEx
 * structure, which is wrapped in a SetICCBCLKSettings command and run once. The command's status
 * decides the return value.
 */
using System;
using lanmeNia;
using Utils;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using static UtilsICC.ICCSDK.ICCWrapper;
using UtilsICC.ICCSDK;

namespace PIICC.ICCSDKTBs
{
    /// <summary>
    /// This test block will set the BCLK Configuration (user frequency, SSC percent,
    /// set to default and force power flow) through the ICC SDK.
    /// </summary>
    [TestBlock(Name = "SetBCLKSettingsSDK", Description = "Set BCLK Configuration depending on the Profile Type")]
    public class TBSetBCLKSettingsSDK : ITestBlock
    {
        #region Properties

        public uint User_Frequency { set; get; }
        public byte SSC_Percent { set; get; }
        public bool Set_To_Default { set; get; }
        public bool Force_Power_Flow { set; get; }
        #endregion Properties

        public bool Exec(ref IResultLogger logger)
        {
            ICC_SET_CLOCK_SETTINGSEx param = new ICC_SET_CLOCK_SETTINGSEx()
            {
                UserFrequency = User_Frequency,
                SscPercent = SSC_Percent,
                SetToDefault = Set_To_Default,
                ForcePowerFlow = Force_Power_Flow
            };

            SetICCBCLKSettings Command = new SetICCBCLKSettings
            {
                Settings = param
            };

            // There is no try block here, so an exception thrown while running the command
            // propagates to the caller instead of yielding false.
            Command.RunICCSDKCommand();
            logger.LogAction("Setting ICC BCLK");

            // Review Output
            if (Command.Status == ICC_Status.SUCCESS)
            {

                // ErrorString is logged on both outcomes, so the SDK text appears even when the
                // call succeeds.
                logger.LogResult("Passed {0}", Command.ErrorString);
                return true;
            }
            else
            {
                logger.LogResult("Failed {0}", Command.ErrorString);
                return false;
            }
        }
    }
}
