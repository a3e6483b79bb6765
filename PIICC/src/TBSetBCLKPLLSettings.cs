/*
 * Tries to set the BCLK PLL configuration through the CCT tool and checks the outcome against the
 * active ICC profile. On Standard the set must be refused, while on Adaptive or OverClockingExt it
 * must succeed. The profile is read before the set command and the tool output is logged. An
 * unknown profile or any exception yields false.
 */
using System;
using Intel.PeTS.TDK;
using UtilsICC.ICC;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "SetBCLKSettings", Description = "Setting BCLK Configurations")]
    class TBSetBCLKPLLSettings : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils instance = new ICCUtils();
            // Filled first by SetBCLKPLLSettings, then overwritten with the profile comparison,
            // which becomes the return value.
            bool setStatus = false;
            bool result = false;

            try
            {
                GetProfileResult profileResult = instance.GetProfile();
                string cctOutput = string.Empty;
                string returnStatus = instance.SetBCLKPLLSettings(out setStatus, out cctOutput);
                logger.LogActionAndResult("Running CCT Tool", "{0}",cctOutput);
                logger.LogAction("Trying to set BCLK PLL Configurations");
                
                // Any return text containing the SUCCESS enum name or "Success" counts as success;
                // all other text is reported as ICC_NOT_CONFIGURABLE.
                if (returnStatus.Contains(SetCommandStatus.SUCCESS.ToString()) || returnStatus.Contains("Success")) 
                {
                    result = true;
                    logger.LogResult("Done, BCLK PLL Setting result is : SUCCESS");
                }
                else
                {
                    logger.LogResult("Done, BCLK PLL Setting result is : ICC_NOT_CONFIGURABLE");
                }

                logger.LogAction("checking Profile Data");

                if (profileResult.SelectedProfile.ProfileBase == ProfileTypes.Standard.ToString())
                {
                    // Standard inverts the outcome: a refused set (result false) makes setStatus
                    // true.
                    setStatus = !result;
                }
                else if (profileResult.SelectedProfile.ProfileBase == ProfileTypes.Adaptive.ToString() || profileResult.SelectedProfile.ProfileBase == ProfileTypes.OverClockingExt.ToString())
                {
                    setStatus = result;
                }
                else
                {
                    throw new Exception(string.Format("Unknown ICC profile {0}", profileResult.SelectedProfile.ProfileBase));
                }


                if (setStatus)
                {
                    // The logged state is the actual one, while the failure message below prints
                    // the opposite, expected state.
                    logger.LogResult("Success, For {0} profile, BCLK PLL is {1} as expected", 
                        profileResult.SelectedProfile.ProfileBase,
                        !result ? SetCommandStatus.ICC_NOT_CONFIGURABLE.ToString() : SetCommandStatus.SUCCESS.ToString()
                        );
                    
                }
                else
                {
                    logger.LogResult("Failed, For {0} profile, BCLK PLL should be {1}",
                        profileResult.SelectedProfile.ProfileBase,
                        result ? SetCommandStatus.ICC_NOT_CONFIGURABLE.ToString() : SetCommandStatus.SUCCESS.ToString()
                        );
                }
                return setStatus;

            }
            catch (Exception ex)
            {
                logger.LogResult("Error while setting the BCLK PLL configuration \n{0}",ex.Message);
                return false;
            }
        }
    }
}
