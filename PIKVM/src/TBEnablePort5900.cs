/*
 * Restricts KVM to its default port and sets the KVM session timeout to 15. Failure is reported as
 * false instead of throwing.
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
    [TestBlock(Name = "EnablePort5900", Description = "Enable Default Port 5900")]
    public class TBEnablePort5900 : ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance AMTInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT Instance", "Succeeded");

                    // Port success is logged before the timeout call, so a failure in
                    // SetSessionTimeout reaches the catch after a success entry is already
                    // written.
                    AMTInstance.KVMSetup.SetPortsState(KVMPortsState.DefaultPortOnly);
                    logger.LogActionAndResult("Enabling default port(port 5900)", "Succeeded");
                    AMTInstance.KVMSetup.SetSessionTimeout(15);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed connection, is logged with its message and
                // turned into a false result.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
