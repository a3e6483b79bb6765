using System;
using Amt;
using Intel.PeTS.TDK;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Management.Wsman;
using Intel.Manageability.UserConsent;
using log4net;
using Utils.ResultsLog;

namespace PIKVM
{
    public enum ColorLevel
    {
        rgb111,
        rgb222,
        pal8,
        full
    }
    public static class KVMWsman
    {

        public enum ME_HOST
        {
            ME = 1,
            HOST,
            /// <summary>
            /// These aliases reuse the values above: SetMEPrefState_Local equals ME (1), and
            /// SetMEPrefState_Remote equals HOST, which is 2 by implicit increment.
            /// </summary>
            SetMEPrefState_Local = ME,
            SetMEPrefState_Remote = HOST
        }

        public enum OptINstatus
        {
            disable = 0,
            Enable = 1
        }

        public enum WSMAN_STATUS_CODE
        {
            OK = 0,
            KVM_DISABLED_IN_MEBX,
            KVM_REQUEST_STATE_CHANGE_FAILED,
            KVM_ERROR
        }
    }

    [TestBlock(Name = "VerifyUserConsentLanguage", Description = "Verify User Consent Language")]
    public class TBVerifyUserConsentLanguage : StoppableTB, ITestBlock
    {
        #region data members
        static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyUserConsentLanguage));
        #endregion data members

        #region Properties

        /// <summary>
        /// The expected language that the current language is compared with; unlike ConfigMeBlock,
        /// it has no ConfigMember attribute.
        /// </summary>
        public SpriteLanguage UserConsentLanguage { get; set; }
    
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        #endregion Properties

        #region ITestBlock Implementation
        public bool Exec(ref IResultLogger logger)
        {
            try
            {

                logger.LogAction("Creating instance of AMT");
                // The using block disposes the AMT instance on both return paths and also when an
                // exception escapes to the catch.
                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx("127.0.0.1", false)))
                {

                    logger.LogResult("Instance of AMT created successfully");

                    // Pauses 10000 ms through the inherited Wait before the consent language is
                    // read.
                    Wait(10000, false);

                    logger.LogAction("Getting Current User Consent Language ");
                    SpriteLanguageSettings languageSettings = amt.UserConsent.Local.GetSpriteLanguage();
                    logger.LogResult("Current User Consent Language is: " + languageSettings.CurrentLanguage.ToString());

                    logger.LogAction("verifying user consent language has been changed to " + UserConsentLanguage.ToString() + " language");
                    if (languageSettings.CurrentLanguage == UserConsentLanguage)
                    {
                        logger.LogResult(string.Format("User Consent language was successfully changed to {0}", UserConsentLanguage.ToString() + " langauge"));
                        return true;

                    }
                    else
                    {
                        logger.LogResult(string.Format("User Consent language was not successfully changed to {0}", UserConsentLanguage.ToString() + " langauge"));
                        return false;
                    }

                }

            }
            catch (Exception ex)
            {

                // If an action has been logged but not yet given a result, the exception message
                // completes that entry; otherwise a new action and result pair records it.
                if (logger.WaitingAction)
                {
                    logger.LogResult(ex.Message);
                }
                else
                {
                    logger.LogActionAndResult("Failed . Error Details", ex.Message);
                }
                _debugLog.ErrorFormat("Failed . Error Details : {0}", ex.Message);
                return false;
            }       

        }

       
        #endregion ITestBlock Implementation
    }


}
