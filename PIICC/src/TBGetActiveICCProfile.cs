/*
 * Fetches the ICC profile data and publishes the selected profile's name and base type through its
 * properties. A mismatch between the active base and TestApplicableProfile is only logged, and the
 * block still returns true. It returns false when no profiles are reported or when retrieval
 * throws.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using System;
using System.Linq;
using UtilsICC.ICC;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "GetActiveICCProfile", Description = "Returns the name of the active ICC profile")]
    class TBGetActiveICCProfile : ITestBlock
    {
        /// <summary>
        /// Declared for configuration injection; Exec does not read it.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        public string ActiveProfileName { get; set; }
        public string ActiveProfileBase { get; set; }
        public string TestApplicableProfile { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils iccUtility = new ICCUtils();
            logger.LogAction("Getting Active ICC Profile");
            try
            {
                GetProfileResult profileResult = iccUtility.GetProfile();
                // Count is read before the null test, so a null result throws and is handled by
                // the catch as an error rather than by the else branch.
                if (profileResult.AvailableProfiles.Count > 0 && profileResult != null)
                {
                    ActiveProfileBase = profileResult.SelectedProfile.ProfileBase;
                    ActiveProfileName = profileResult.SelectedProfile.ProfileName;
                    logger.LogResult("Done, Active profile name is:{0}, active profile type is :{1} ", profileResult.SelectedProfile.ProfileName, profileResult.SelectedProfile.ProfileBase);
                    // The comparison ignores case, so "standard" matches "Standard". A null
                    // TestApplicableProfile never matches, so the mismatch is logged.
                    if(!ActiveProfileBase.Equals(TestApplicableProfile, StringComparison.InvariantCultureIgnoreCase))
                    {
                        logger.LogAction("Checking if test is applicable to current boot profile");
                        logger.LogResult("Current Boot profile detected is {0}, but test is applicable to {1}", ActiveProfileBase , TestApplicableProfile);
                    }
                }
                else
                {
                    //case of failed at getting the profile data from CCT
                    logger.LogResult("Failed getting active ICC profile. Please check the CCT tool ouput");
                    return false;
                }
            }
            catch (Exception e)
            {
                logger.LogResult("Error while getting the active ICC profile \n {0}", e.Message);
                return false;
            }
            return true;
        }
    }
}
