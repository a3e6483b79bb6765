/*
 * Sets the machine's user consent policy to the configured value and confirms it by reading it
 * back. Exec opens a connection from the configured ME block and reads the current settings. It
 * writes back the same settings object with only the consent field changed, and returns false only
 * when the read-back value differs. Errors from the connection or settings calls are not caught
 * here, so they leave Exec as exceptions.
 */
using Amt;
using System.Linq;

using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Intel.Manageability.UserConsent;
using Utils.Exceptions;
using Utils;

namespace PIRedirection
{
    [TestBlock(Name = "SetOptInRequired", Description = "Setting User Consent policy")]
    public class TBSetOptInRequired : ITestBlock
    {

    #region ConfigMemebers
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
    #endregion
    #region Parameters
        public FeaturesRequiringConsent ConsentRequired { get; set; }
    #endregion

        public bool Exec(ref IResultLogger logger)
        {
            // The instance is disposed when the block ends, so each run opens and closes its own
            // connection.
            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                UserConsentSettings userConsentSettings = amtInstance.UserConsent.GetSettings();

                logger.LogActionAndResult("Get FeaturesRequiringConsent", userConsentSettings.FeaturesRequiringConsent.ToString());

                // Writes only when the value differs, so running this step again with the same
                // value does nothing on the machine.
                if (userConsentSettings.FeaturesRequiringConsent != ConsentRequired)
                {
                    // Only FeaturesRequiringConsent is changed, and the other settings read above
                    // are written back as they were.
                    userConsentSettings.FeaturesRequiringConsent = ConsentRequired;
                    amtInstance.UserConsent.SetSettings(userConsentSettings);

                    // Reads back after setting, because the write can return without the machine
                    // keeping the new value.
                    FeaturesRequiringConsent? requirementResult = amtInstance.UserConsent.GetSettings().FeaturesRequiringConsent;
                    if (requirementResult == ConsentRequired)
                        logger.LogActionAndResult("Setting User Consent policy", "succeeded, User Opt-in = {0}", requirementResult);
                    else
                    {
                        logger.LogActionAndResult("Setting User Consent policy Failed", "Check Opt-in configuration from remote IT under User Consent Settings in MEBx");
                        // The connection is still disposed on this early return, because the
                        // return is inside the using block.
                        return false;
                    }

                }
                else
                    logger.LogActionAndResult("Checking current value", "OptIn required value already set.");
                
            }
            // Reached both when the value was already set and when the write was confirmed by the
            // read-back.
            return true;
        }
    }
}
