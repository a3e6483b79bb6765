/*
 * Enables or disables the KVM opt-in policy on the device according to OptinEnabled, logging
 * before and after the call.
 */
using Intel.Manageability;
using Intel.Manageability.KVM;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Blocks;
using System;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "SetOptinOption", Description = "Set Optin option")]
    public class TBSetOptinOption : ITestBlock
    {
        public bool OptinEnabled { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            var settingValue = OptinEnabled ? "Enable" : "Disable";
            logger.LogAction(String.Format("{0} Optin option", settingValue));

            using (IAMTInstance AMTInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                AMTInstance.KVMSetup.SetOptInPolicy(OptinEnabled);
            }
            // Appending d gives Enabled or Disabled, as in "Optin option was Disabled
            // successfully". This line runs only if the call did not throw.
            logger.LogResult(String.Format("Optin option was {0}d successfully", settingValue));
            return true;
        }
    }
}
