/*
 * Prepares KVM redirection in three steps: it sets the session timeout to 15, turns the KVM
 * interface on through the IKVMAdmin view of KVMSetup, then selects the HTTP ports state. Any
 * failure is logged and returns false.
 */
using Intel.Manageability;
using Intel.Manageability.KVM;
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "EnableRedirectionPorts", Description = "Enable Redirections Ports")]
    public class TBEnableRedirectionPorts : ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance AMTInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    AMTInstance.KVMSetup.SetSessionTimeout(15);
                    ((IKVMAdmin)AMTInstance.KVMSetup).SetInterfaceState(true);
                    AMTInstance.KVMSetup.SetPortsState(KVMPortsState.HTTPPorts);
                    logger.LogActionAndResult("Enabling  Redirection Ports", "Succeeded");
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
