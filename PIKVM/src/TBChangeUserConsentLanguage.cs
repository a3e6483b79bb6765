using System;
using log4net;
using Intel.PeTS.TDK;
using Intel.Manageability;
using Intel.Manageability.UserConsent;
using Utils.ResultsLog;
using System.Reflection;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "ChangeUserConsentLanguage", Description = "Change User Consent Language")]
    public class TBChangeUserConsentLanguage : ITestBlock
    {
        /// <summary>
        /// Exec fills this with the language read just before the change, and it stays readable
        /// after the block runs.
        /// </summary>
        public SpriteLanguage CurrentLanguageBeforeChange { get; set; }

        public SpriteLanguage UserConsentLanguage { get; set; }


        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        ///Execute the test block on the PIKVM
        /// </summary>
        /// <param name="logger"></param>
        /// <returns> True if succeeded</returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Creating instance of AMT");
                // The loopback address goes to GetConnectionEx and the calls go through
                // UserConsent.Local, so the block acts on the machine it runs on.
                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx("127.0.0.1")))
                {
                    logger.LogResult("Instance of AMT created successfully");

                    SpriteLanguageSettings SpriteLanguageSettings = amtInstance.UserConsent.Local.GetSpriteLanguage();
                    CurrentLanguageBeforeChange = SpriteLanguageSettings.CurrentLanguage;
                    logger.LogActionAndResult("The Current User Consent Language", CurrentLanguageBeforeChange.ToString() + " language");

                    logger.LogAction("Changing User Consent Language ");
                    amtInstance.UserConsent.Local.SetSpriteLanguage(UserConsentLanguage, Fallback.None);

                    logger.LogResult("User Consent Language changed successfully to " + UserConsentLanguage.ToString() + " language");
                }
                return true;
            }
            catch (Exception ex)
            {
                // If an action entry is still waiting for its result, the error closes it.
                // Otherwise a separate failure pair is written, which keeps action and result
                // entries matched.
                if (logger.WaitingAction)
                {
                    logger.LogResult(ex.Message);
                }
                else
                {
                    logger.LogActionAndResult(@"Failed . Error Details", ex.Message);
                }


                _debugLog.ErrorFormat("Failed . Error Details : {0}", ex.Message);

                return false;
            }
        }

        private static readonly ILog _debugLog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
