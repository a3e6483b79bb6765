/*
 * Restarts the operating system of the system under test through RemotePowerManagment, built from
 * the system entity and the wireless flag, and then waits for it. A RestartDelay of zero becomes
 * 40000 ms. IgnoreWait replaces the long wait with a 5000 ms wait before the reset and a zero wait
 * after it. The block returns true whenever Reset returns.
 */
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using RemoteUtils;

namespace PIPower
{
    /// <summary>
    /// Perform an OS Restart of the SUT
    /// </summary>
    [TestBlock(Name = "Restart", Description = "Perform an OS Restart of the SUT")]
    public class TBRestart : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }
        #region parameters
        public double RestartDelay { get; set; }
        public bool UseWirelessAddress { get; set; }
        public bool IgnoreWait { get; set; }
        #endregion
        private const uint DEFAULT_RESTART_DELAY = 40000;

        public bool Exec(ref IResultLogger logger)
        {
            var remotePowerManagment = new RemotePowerManagment(ConfigSystemEntity, UseWirelessAddress);

            // Compares string forms, so only a value that prints as "0" is replaced. The default
            // is written back into the property, so it stays in RestartDelay afterwards.
            if (RestartDelay.ToString() == 0.ToString()) RestartDelay = DEFAULT_RESTART_DELAY;

            logger.LogAction("Performing Restart (OS Power)");

            // With IgnoreWait, the only real pause comes before the reset, not after it.
            if (IgnoreWait) Wait(5000);

            remotePowerManagment.Reset();

            if (IgnoreWait) Wait(0);
            else Wait((int)RestartDelay);
            logger.LogResult("Restart - Success");
            return true;
        }
    }
}
