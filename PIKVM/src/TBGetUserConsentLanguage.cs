using Intel.Manageability;
using Intel.Manageability.UserConsent;
using Intel.PeTS.TDK;
using log4net;
using System;
using System.Reflection;
using Utils;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "GetUserConsentLanguage", Description = "Get Current User Consent Language")]
    public class TBGetUserConsentLanguage : StoppableTB, ITestBlock
    {
        public SpriteLanguage UserConsentLanguage { get; set; }

        /// <summary>
        /// Hex text of the language's enum value plus one. For example, a member whose value is 9
        /// gives 0xA.
        /// </summary>
        public string UserConsentLanguageID { get; set; }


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

                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx("127.0.0.1")))
                {
                    logger.LogResult("Done");
                    logger.LogAction("Getting Current User Consent Language ");

                    SpriteLanguageSettings SpriteLanguageSettings = amtInstance.UserConsent.Local.GetSpriteLanguage();
                    logger.LogResult("Done, Current User Consent Language is: " + SpriteLanguageSettings.CurrentLanguage.ToString());

                    UserConsentLanguage = SpriteLanguageSettings.CurrentLanguage;

                    // Searches the enum for the member whose name equals the current language's
                    // name. If none matches, the ID keeps its earlier value (null on a new
                    // instance) and is logged as empty.
                    foreach (SpriteLanguage language in Enum.GetValues(typeof(SpriteLanguage)))
                    { 
                        if (language.ToString().Equals(UserConsentLanguage.ToString()))
                        {
                            // The X format gives upper-case hex without padding, so value 0 gives
                            // 0x1 and value 15 gives 0x10.
                            UserConsentLanguageID = string.Format("0x{0:X}", (int)language + 1);
                            break;
                        }
                    }
                    logger.LogActionAndResult("User Consent Language ID", UserConsentLanguageID ?? "");

                }
                return true;
            }
            catch (Exception ex)
            {
                // Closes a pending action entry with the error, or otherwise logs a separate
                // failure pair, so action and result entries stay matched.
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
