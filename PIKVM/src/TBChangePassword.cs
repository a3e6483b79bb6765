/*
 * Sets the device's KVM RFB password to NewKVMPassword through KVMSetup.SetRFBPassword, using the
 * connection from ConfigMeBlock.
 */
using Intel.Manageability;
using Intel.Manageability.KVM;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "ChangePassword", Description = "Set the given password to the kvm")]
    public class TBChangePassword : ITestBlock
    {
        public string NewKVMPassword { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Changing KVM RFB password");

            // There is no catch, so a failed connection or call propagates out of Exec. The result
            // is logged only after the connection is disposed.
            using (IAMTInstance AMTInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                AMTInstance.KVMSetup.SetRFBPassword(NewKVMPassword);
            }
            logger.LogResult("Password has been changed.");

            return true;
        }
    }
}
