/*
 * Polls the power provider's ME state until it is no longer ON, the timeout elapses, or an abort
 * is pending, and logs the outcome to the result logger. Exec first settles the timeout and
 * polling interval from configured values, defaults and the provider type of the configured ME
 * device. It then loops, querying the state and waiting between tries. On success it records the
 * elapsed polling time and sets MState to Moff; on timeout it sets MState to failed; on abort it
 * sets neither.
 */
using System;
using System.Threading;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using log4net;
using MePower.Engine;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using APSCommon.General;
using ConfigCore.DataStructure.Blocks;
using Power;
using PetsPowerDataStructure;

namespace PIPower
{
    [TestBlock(Name = "PollingMeOffBySignal", Description = "Polling and Waiting for ME signal to be OFF")]
    public class TBPollingMeOffBySignal : StoppableTB, ITestBlock
    {
        #region Debug Log
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBPollingMeOnBySignal));
        #endregion

        #region Externals

        #region Members

        [ConfigMember()]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember()]
        public SystemBlock ConfigSystemBlock { get; set; }

        const double DefaultPollingInterval = 250;//ms
        const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000; // ms Polling interval for manual Syscalls

        /// <summary>
        /// True for a manual provider, which makes Exec use the 2000 ms interval instead of any
        /// configured one.
        /// </summary>
        private bool UpdatePollingIntervalNeeded(DeviceBlock configDeviceBlock)
        {
            if (PowerProviderHelper.IsManualProvider(configDeviceBlock.Aps.ProviderType))
            {
                return true;
            }
          
            return false;
        }

        public PowerPackage InputPowerPackage
        {
            get { return _inputPowerPackage; }
            set { _inputPowerPackage = value; }
        }
        PowerPackage _currentPowerPackage = PowerPackage.G0;
        PowerPackage _inputPowerPackage = PowerPackage.G0;
        /// <summary>
        /// In milliseconds, like the configured Timeout.
        /// </summary>
        const double DefaultTimeout = 240000; //240 seconds  or 4 Minutes;
        public TimeSpan PollingTime { get; set; }
        public string MState { get; set; }
        public bool Exec(ref IResultLogger logger)
        {

            bool result = false;
            // A value of zero means unset: an interval of 0 becomes 250 ms, and any other value is
            // kept.
            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DefaultPollingInterval : PollingInterval;

            Timeout = Timeout.ToString() == 0.ToString() ? DefaultTimeout : Timeout;
            
            // Runs after the default is applied, so a manual provider gets 2000 ms even when an
            // interval was configured.
            if (UpdatePollingIntervalNeeded(ConfigMeEntity.DeviceBlock))
            {
                PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
            }
            // Timeout and interval are held in milliseconds and divided by Const.SECOND only for
            // display.
            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));

            logger.LogAction("Start Polling");
            var startPollingTime = DateTime.Now;
            TimeSpan diff = default(TimeSpan);
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Start Polling");
            while (!result && !AbortPending)
            {
                if (_debugLog.IsDebugEnabled) _debugLog.Debug("Polling");
                // Any state other than ON counts as off.
                result = !(PetsPowerProvider.CurrentProvider.GetMeState() == MeState.ON);
                diff = DateTime.Now - startPollingTime;
                if (result)
                {
                    logger.LogResult("Done, ME state is OFF. Polling Time {0}", diff.ToString());
                    break;
                }
                if (_debugLog.IsDebugEnabled) _debugLog.DebugFormat("Got {0}", result);
                // With the 240000 ms default and a 250 ms interval, about 960 tries run before
                // this returns false, fewer if each state query takes time.
                if (Timeout.ToString() != 0.ToString() && diff.TotalMilliseconds >= Timeout)
                {
                    if (_debugLog.IsDebugEnabled) _debugLog.Debug("Polling Timeout");
                    logger.LogResult("Polling Timeout! ME state is not OFF");
                    MState = "failed";
                    return false;
                }
                Wait((int)PollingInterval);
            }
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Done Polling");
            // Result is still false here only when AbortPending ended the loop.
            if (!result)
            {
                logger.LogResult("Polling stopped, ME state is not OFF");
                return false;
            }
            // MState Moff and PollingTime are set only on this success path.
            MState = "Moff";
            PollingTime = diff;
            return true;
        }

     

        public PowerPackage CurrentPowerPackage
        {
            get { return _currentPowerPackage; }
            set { _currentPowerPackage = value; }
        }

        /// <summary>
        /// In milliseconds; zero is replaced by the 240000 ms default in Exec.
        /// </summary>
        [StoppableTimeout()]
        public double Timeout { get; set; }
        public double PollingInterval { get; set; }

        #endregion

        #endregion
    }
}
