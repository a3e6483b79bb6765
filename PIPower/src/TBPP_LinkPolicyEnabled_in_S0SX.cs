/*
 * Sets the wireless link policy of the ME entity to LP3 through NetworkAdministration, and writes
 * the branch taken to a log4net debug log. A non-empty OtherAddress sends the request through
 * SetLinkPolicyPowerGating with that address, while null or empty falls back to SetLinkPolicy. If
 * either call returns false, the block logs "Failed" and returns false.
 */
using Amt;
using HLAPI.Wireless;
using Intel.PeTS.TDK;
using log4net;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Set Link Policy Enabled in S0, Sx/AC On Wireless(LP3
    /// </summary>
    [TestBlock(Name = "PP_LinkPolicyEnabled_in_S0SX", Description = "Set Link Policy Enabled in S0, Sx/AC On Wireless(LP3")]
    public class TBPP_LinkPolicyEnabled_in_S0SX : ITestBlock
    {
        #region Parameters
        /// <summary>
        /// Optional. Null and the empty string both select the plain SetLinkPolicy path.
        /// </summary>
        public string OtherAddress { get; set; }
        #endregion

        // TB Inputs
        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// A single static logger is shared by every instance of this block, and it writes
        /// diagnostics apart from the result logger.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBPP_LinkPolicyEnabled_in_S0SX));

        public bool Exec(ref IResultLogger logger)
        {
            var networkAdministration = new NetworkAdministration();

            // Logged before the branch, so a null or empty value shows as nothing after the equals
            // sign.
            _debugLog.InfoFormat("OtherAddress = {0}", OtherAddress);
            //Set Link Policy To LP3 Enabled in S0, Sx/AC 
            logger.LogAction("Setting Link Policy To Enabled in S0, Sx/AC On Wireless");
            if (string.IsNullOrEmpty(OtherAddress) == false)
            {
                _debugLog.InfoFormat("OtherAddress = {0} not empty", OtherAddress);
                if (networkAdministration.SetLinkPolicyPowerGating(ConfigMeEntity, WiFiLinkPolicy.LP3, OtherAddress) == false)
                {
                    logger.LogResult("Failed");
                    return false;
                }
            }
            else
            {
                _debugLog.InfoFormat("OtherAddress = {0} is empty", OtherAddress);
                if (networkAdministration.SetLinkPolicy(ConfigMeEntity, WiFiLinkPolicy.LP3) == false)
                {
                    logger.LogResult("Failed");
                    return false;
                }
            }

            logger.LogResult("Succeeded");
            return true;
        }
    }
}
