using System;
using Amt;
using ConfigMe.DataStructure.Entiteis;
using HLAPI.Wireless;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// This test block will set sut in Link policy Disabled
    /// </summary>
    [TestBlock(Name="PP_LinkPolicyDisabled", Description = "Set Link Policy disabled (LP1)")]
    internal class TBPP_LinkPolicyDisabled : ITestBlock
    {
        /// <summary>
        /// This member is filled in from the configuration by TDK. It identifies the ME whose
        /// wireless link policy is changed.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// This is the entry point for this test step. This method is called by TDK at execution time.
        /// </summary>
        /// <param name="logger">The logger object is used to log the return values</param>
        /// <returns>Return true if the test block is executed successfully and false otherwise.</returns>

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // SetLinkPolicy reports failure through its return value. Exceptions are handled
                // separately by the catch below, so both paths log and return false.
                if(!new NetworkAdministration().SetLinkPolicy(ConfigMeEntity,WiFiLinkPolicy.Disable))                
                {
                    logger.LogActionAndResult("Setting Link Policy To Disabled","Failed");
                    return false;
                }
                else
                {
                    logger.LogActionAndResult("Setting Link Policy To Disabled", "Succeeded");
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so a failure to reach the ME ends this
                // step only.
                logger.LogActionAndResult("Failed","error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
