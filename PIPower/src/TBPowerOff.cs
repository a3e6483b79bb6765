/*
 * Shuts the SUT down (S5) through the host OS via a remote power manager built from the system
 * configuration and the UseWirelessAddress flag; an exception from S5 propagates uncaught.
 */
using Intel.PeTS.TDK;


using RemoteUtils;
using Utils;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;

namespace PIPower
{
    [TestBlock(Name = "PowerOff", Description = "Perform OS Power Off")]
    internal class TBPowerOff : ITestBlock
    {
        public bool UseWirelessAddress {get;set;}

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {
            RemotePowerManagment pm = new RemotePowerManagment(ConfigSystemEntity, UseWirelessAddress);
            logger.LogAction("Shutdown the SUT via the Host OS");
            pm.S5();
            logger.LogResult("Done");
            return true;
        }
        #endregion
    }
}
