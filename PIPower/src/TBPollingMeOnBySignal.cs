/*
 * Waits until the power provider reports an ME state other than OFF, polling at a fixed interval
 * until success, timeout or abort. Exec first computes and logs the expected state for the input
 * and current power packages. It then adjusts the interval for manual providers and fills zero
 * settings with defaults. Success sets MState to "M0/M3" and PollingTime to the elapsed time; a
 * timeout sets MState to "failed".
 */
using System;
using System.Threading;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using log4net;
using MePower;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using MePower.Engine;
using APSCommon.General;
using ConfigCore.DataStructure.Blocks;
using Power;
using PetsPowerDataStructure;

namespace PIPower
{
    [TestBlock(Name = "PollingMeOnBySignal", Description = "Polling and Waiting for ME signal to be ON")]
    public class TBPollingMeOnBySignal :StoppableTB, ITestBlock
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
        /// <summary>
        /// Manual providers are polled every 2000 ms instead of at the configured interval.
        /// </summary>
        const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000; // ms Polling interval for manual Syscalls

        /// <summary>
        /// True only when the device's APS provider type is a manual one, which forces
        /// DEFAULT_MANUAL_POLLING_INTERVAL.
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
        /// Used when Timeout is zero: 7000 ms.
        /// </summary>
        const double DefaultTimeout = 7000;//ms
        public TimeSpan PollingTime { get; set; }
        public string MState { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            // The expected state is only logged through Item1; the loop below accepts any state
            // other than MeState.OFF.
            var expectedMeState = MeStateValidatorWrapper.ExpectedMeState
                (
                new MeStateValidator(ConfigMeEntity.SystemBlock.PlatformData.Platform),
                MePower.DataStructure.MeOperation.NONE,
                ConfigMeEntity,
                InputPowerPackage,
                CurrentPowerPackage            
            );
            logger.LogActionAndResult("Expected ME Signal", expectedMeState.Item1.ToString());
            bool result = false;

            // The manual override runs before the zero check, so a configured 500 ms becomes 2000
            // ms for a manual provider, while a non-manual provider set to 0 gets
            // DefaultPollingInterval, 250 ms.
            if (UpdatePollingIntervalNeeded(ConfigMeEntity.DeviceBlock))
            {
                PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
            }
            
            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DefaultPollingInterval : PollingInterval;

            Timeout = Timeout.ToString() == 0.ToString() ? DefaultTimeout : Timeout;

            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));
            logger.LogAction("Start Polling");
            var startPollingTime = DateTime.Now;
            TimeSpan diff = default(TimeSpan);
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Start Polling");
            while (!result && !AbortPending)
            {
                // The state is read before the first wait, so an ME that is already on succeeds at
                // once with a near-zero PollingTime.
                result = !(PetsPowerProvider.CurrentProvider.GetMeState() == MeState.OFF);

                if (result)
                {
                    diff = DateTime.Now - startPollingTime;
                    logger.LogResult("Done, Me state is ON. Polling Time {0}", diff.ToString());
                    break;
                }
                diff = DateTime.Now - startPollingTime;
                // On timeout the method returns directly and leaves PollingTime at its previous
                // value.
                if (Timeout.ToString() != 0.ToString() && diff.TotalMilliseconds >= Timeout)
                {
                    if (_debugLog.IsDebugEnabled) _debugLog.Debug("Polling Timeout");
                    logger.LogResult("Polling Timeout!");
                    MState = "failed";
                    return false;
                }
                Wait((int)PollingInterval);
            }
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Done Polling");
            // Reached with result false only when AbortPending ended the loop; MState and
            // PollingTime are left unchanged.
            if (!result)
            {
                logger.LogResult("Polling stopped, ME state is not ON");
                return false;
            }
            MState = "M0/M3";
            PollingTime = diff;
            return true;
        }



        public PowerPackage CurrentPowerPackage
        {
            get { return _currentPowerPackage; }
            set { _currentPowerPackage = value; }
        }

        [StoppableTimeout()]
        public double Timeout { get; set; }
        public double PollingInterval { get; set; }

        #endregion

        #endregion
    }
}
