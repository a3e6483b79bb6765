using Amt;
using HLAPI.Wireless;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Set Link Policy Enabled in S0 On Wireless(LP2)
    /// </summary>
    [TestBlock(Name = "PP_LinkPolicyEnabled_in_S0", Description = "Set Link Policy Enabled in S0 On Wireless(LP2)")]
    class TBPP_LinkPolicyEnabled_in_S0 : ITestBlock
    {
        // TB Inputs
        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // The LP2 policy is applied to ConfigMeEntity.
            var networkAdministration = new NetworkAdministration();

            //Set Link Policy To LP2 Enabled in S0
            logger.LogAction("Setting Link Policy To Enabled in S0 On Wireless");
            // A false return fails the step; exceptions are not caught here.
            if (networkAdministration.SetLinkPolicy(ConfigMeEntity, WiFiLinkPolicy.LP2) == false)
            {
                logger.LogResult("FAIL -- SetLinkPolicy");
                return false;
            }
            logger.LogResult("Successful");

            return true;
        }
    }
}
