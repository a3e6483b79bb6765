/*
 * Reads the ICC profile data and logs the selected profile and what selects it. The check fails
 * when the failsafe boot profile index points at or past the number of ICC profiles. Exceptions
 * are rethrown with a wrapped message.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;

using UtilsICC.ICC;
using ConfigMe.DataStructure.Entiteis;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "VerifyICCBootProfileExistence", Description = "Checks if ICC boot profile from strap exists on the flash.")]
    class TBVerifyICCBootProfileExistence : ITestBlock
    {
        public bool Exec(ref IResultLogger logger) {
            ICCUtils iccUtility = new ICCUtils();

            var testResult = true;

            try
            {
                logger.LogAction("Getting Active ICC Profile");
                GetProfileResult profileResult = iccUtility.GetProfile();
                logger.LogResult("Done, Active profile name is:{0}, active profile type is :{1} ", profileResult.SelectedProfile.ProfileName, profileResult.SelectedProfile.ProfileBase);

                logger.LogAction("Check if ICC Profile is to be selected by BIOS");
                // Logs the text of icc_profile_is_selected_by as returned; this value does not
                // affect the result.
                logger.LogResult(profileResult.icc_profile_is_selected_by);

                // An index equal to the count counts as missing, so with 3 profiles only indexes 0
                // to 2 pass.
                if (profileResult.failsafe_boot_profile_index >= profileResult.number_of_icc_profiles)
                {
                    logger.LogAction("Check if selected profile is exist");
                    logger.LogResult("Failed, Selected profile is {0}, number of profiles is {1}. Selected profile does not exist.",
                        profileResult.failsafe_boot_profile_index, profileResult.number_of_icc_profiles);
                    testResult = false;
                }

                return testResult;
            }
            catch (Exception e)
            {
                throw new Exception("Error while Getting Active ICC Profile \n"+ e.Message);
            }
        }
    }
}
