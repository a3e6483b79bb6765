/*
 * Hibernates the SUT (S4) through the host OS, using a remote power manager built from the system
 * configuration and the UseWirelessAddress flag.
 */
using Intel.PeTS.TDK;



using RemoteUtils;
using Utils;
using Utils.ResultsLog;
using Power;
using Utils.Exceptions;
using log4net;
using lanmeNia;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using PIGeneral;

namespace PIPower
{
    [TestBlock(Name = "Hibernate", Description = "Perform Hibernate to SUT")]
    public class TBHibernate : ITestBlock
    {
        public bool UseWirelessAddress { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        #region ITestBlockMembers
        public bool Exec(ref IResultLogger logger)
        {
            RemotePowerManagment pm = new RemotePowerManagment(ConfigSystemEntity, UseWirelessAddress);

            logger.LogAction("Hibernate the SUT via the Host OS");

            pm.S4();
            logger.LogResult("Done");

            // True is returned whenever S4 returns; an exception from it is not caught here and
            // reaches the caller.
            return true;
        }
        #endregion
    }
}
