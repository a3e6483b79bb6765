/*
 * Shuts down the operating system of the system under test through RemotePowerManagment's S5 call
 * and logs success.
 */
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.ResultsLog;


namespace PIPower
{
    [TestBlock(Name = "Shutdown", Description = "Perform OS Shutdown")]
    public class TBShutdown : ITestBlock
    {
        #region Externals

        #region Memebers

        [ConfigMember()]
        public SystemEntity ConfigSystemEntity { get; set; }

        #endregion

        #region Exec

        public bool Exec(ref IResultLogger logger)
        {
            RemotePowerManagment _remoteManger = new RemotePowerManagment(ConfigSystemEntity);

            logger.LogAction("Performing S5 (OS Shutdown)");
            ((Utils.IOsStateManager)_remoteManger).S5();
            // Logged only if S5 returns; the method has no catch, so an exception from S5 reaches
            // the caller instead of a false result.
            logger.LogResult("S5 - Success");

            return true;
        }

        #endregion

        #endregion
    }
}
