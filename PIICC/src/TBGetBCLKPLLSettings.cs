/*
 * Reads the BCLK PLL settings through the CCT tool and checks that the PLL's changeability matches
 * the active ICC profile. Standard must not allow changes, while Adaptive and OverClockingExt
 * must. ChangeAllowed is published as a property. A tool failure, an unknown profile base or any
 * exception makes the block return false.
 */
using System;
using Intel.PeTS.TDK;

using UtilsICC.ICC;
using ConfigMe.DataStructure.Entiteis;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "GetBCLKSettings", Description = "Verifying BCLK Configurations")]
    class TBGetBCLKPLLSettings : ITestBlock
    {
        /// <summary>
        /// Overwritten in Exec with the value from the tool; only 1 counts as configurable, and any
        /// other value counts as not configurable.
        /// </summary>
        public int ChangeAllowed { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils instance = new ICCUtils();

            logger.LogAction("Retrieving BCLK Configurations");

            try
            {
                bool cctStatus = false;
                string output = string.Empty;
                BCLKSettings bCLKSettings = instance.GetBCLKPLLSettings(out cctStatus, out output);
                // Returns before the profile query when the tool reports failure, so ChangeAllowed
                // keeps its previous value.
                if (!cctStatus)
                {
                    logger.LogResult("Failed to retreive configuration, make sure CCT tool is running proberly: \n {0}",output);
                    return false;
                }

                GetProfileResult profileResult = instance.GetProfile();
                        ChangeAllowed = bCLKSettings.ChangeAllowed;
                logger.LogResult("Done Retrieving,\n CCT tool output :{0} \n ChangeAllowed Parameter value is {1}\n ", output, ChangeAllowed);

                var result = false;
                var pllConfigurable = false;
                logger.LogAction("Checking BCLK PLL status");
                if (ChangeAllowed == 1)
                {
                    pllConfigurable = true;
                    logger.LogResult("Done, BCLK PLL status is configrable because the value for ChangeAllowed is 1");
                }
                else
                {
                    logger.LogResult("Done, BCLK PLL status is un-configurable because the value for ChangeAllowed is 0 ");
                }
                        logger.LogAction("Checking profile data");
                // The profile base is compared as text with the enum names, so it must equal them
                // exactly, including case.
                if (profileResult.SelectedProfile.ProfileBase == ProfileTypes.Standard.ToString())
                {
                    // The expected outcome is inverted for Standard: ChangeAllowed 0 gives
                    // pllConfigurable false and therefore result true.
                    result = !pllConfigurable;
                }
                else if (profileResult.SelectedProfile.ProfileBase == ProfileTypes.Adaptive.ToString() || profileResult.SelectedProfile.ProfileBase == ProfileTypes.OverClockingExt.ToString() )
                {
                    result = pllConfigurable;
                }
                else
                {
                    // Thrown inside the try, so it ends in the catch log and a false return rather
                    // than escaping.
                    throw new Exception(string.Format("Unknown ICC profile {0}", profileResult.SelectedProfile.ProfileBase));
                }

                if (result)
                {
                    // The prefix reflects the actual state: "un-" when the PLL is not
                    // configurable.
                    logger.LogResult("Success, {0} profile is {1}configurable as expected",
                        profileResult.SelectedProfile.ProfileBase,
                        (!pllConfigurable) ? "un-" : ""
                        );
                }
                else
                {
                    // The prefix shows the expected state, the opposite of the actual one, so a
                    // configurable PLL on Standard prints "should be un-configurable".
                    logger.LogResult("Failed, {0} profile should be {1}configurable",
                        profileResult.SelectedProfile.ProfileBase,
                        (pllConfigurable) ? "un-" : ""
                        );
                }
                return result;

            }
            catch (Exception ex)
            {
                logger.LogResult("Error while getting the BCLK PLL Configuration \n {0}",ex.Message);
                return false;
            }
        }
    }
}
