/*
 * Sets which monitor the KVM session shows on the device: Exec checks DisplayID, opens a
 * connection from ConfigMeBlock, and passes the value to SetDefaultMonitor, logging the action and
 * its result.
 */
using System;
using log4net;
using Intel.PeTS.TDK;
using Intel.Manageability;
using Intel.Manageability.KVM;
using Utils.ResultsLog;
using System.Reflection;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "ChangeKVMScreen", Description = "Change the KVM displayed Screen")]
    public class ChangeKVMScreen : ITestBlock
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            _debugLog.Info("ChangeKVMScreen start");
            // Only Screen0 and Screen1 are accepted. Any other value throws before a connection is
            // opened, so nothing changes on the device.
            if (DisplayID != VisibleScreen.Screen0 && DisplayID != VisibleScreen.Screen1)
            {
                throw new System.Exception("DisplayID currently support only index 0 and 1");
            }
            logger.LogAction("setting KVM screen display to {0} ",DisplayID);
            // There is no catch here, so a failed connection or call propagates out of Exec. The
            // success result is logged only after SetDefaultMonitor returns.
            using (IAMTInstance AMTinstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                AMTinstance.KVMSetup.SetDefaultMonitor(DisplayID);

                logger.LogResult("SUCCESS --- Succceed to set KVM screen display");
            }
            _debugLog.Info("ChangeKVMScreen end");
            return true;
        }

        public VisibleScreen DisplayID { get; set; }
    }
}
