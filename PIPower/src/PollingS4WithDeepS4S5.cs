/*
 * Polls the power provider for the system state, power source and deep sleep signal until the
 * state and signal together match one of the pairs the ME state validator expects after an S4
 * sleep, given the ME configuration and InputPowerPackage. Timeout and PollingInterval are
 * milliseconds; a manual provider forces a 2000 ms interval and an unset interval becomes 250 ms.
 * On success the state reached and the elapsed time go to SystemPowerState and PollingTime; on
 * timeout the expected and actual values are logged and SystemPowerState is reset. Exceptions
 * other than from the deep sleep query are not caught here.
 */
using System;
using System.Linq;
using System.Threading;
using ConfigMe.DataStructure.Entiteis;
using log4net;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.DevicesData;
using Power;
using PowerDataStructure;
using PetsPowerDataStructure;
using ConfigCore.DataStructure.Blocks;
using Utils.ResultsLog;


namespace PIPower
{
    [TestBlock(Name = "PollingS4orDeepS4S5", Description = "Polling S4 state and DeepS4/S5 state according to configured policy")]
    [Obsolete("This TB is no more used, instead use VerifyMeSystemState")]
    public class PollingS4WithDeepS4S5 : StoppableTB, ITestBlock
    {
        const int DEFAULT_POLLING_INTERVAL = 250;
        const int DEFAULT_MANUAL_POLLING_INTERVAL = 2000;

        static readonly ILog _debugLog = LogManager.GetLogger(typeof (PollingS4WithDeepS4S5));

        public int Timeout { get; set; }
        public int PollingInterval { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }


        private static bool UpdatePollingIntervalNeeded(ApsDevice apsDevice)
        {
            return PowerProviderHelper.IsManualProvider(apsDevice.ProviderType);
        }

        /// <summary>
        /// Defaults to ENABLE_UPDATE_AND_ENABLE_ACCESS; it is passed to the validator and so
        /// changes which states count as a match.
        /// </summary>
        private PowerPackage _inputPowerPackage = PowerPackage.ENABLE_UPDATE_AND_ENABLE_ACCESS;

        public PowerPackage InputPowerPackage
        {
            get { return _inputPowerPackage; }
            set { _inputPowerPackage = value; }
        }

        public SystemState SystemPowerState { get; set; }

        public TimeSpan PollingTime { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Runs before the zero check, so a manual provider always polls every 2000 ms.
            if (UpdatePollingIntervalNeeded(ConfigMeEntity.DeviceBlock.Aps))
            {
                PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
            }

            bool result = false;
            PollingInterval = PollingInterval == 0 ? DEFAULT_POLLING_INTERVAL : PollingInterval;
            logger.LogActionAndResult("Polling Interval (time to wait before each try)",
                string.Format("{0}ms", PollingInterval));
            logger.LogActionAndResult("Timeout", string.Format("{0}ms", Timeout));
            DateTime start = DateTime.Now;
            TimeSpan ts = default(TimeSpan);
            SystemState actualResult = default(SystemState);
            PowerSource source = default(PowerSource);
            // Active is also the fallback used when the provider cannot report the deep sleep
            // state.
            var deepLowPowerS4Signal = DeepSleepState.Active;

            if (_debugLog.IsDebugEnabled)
                _debugLog.Debug("Start Polling");

            logger.LogAction("Start Polling for S4 or DeepS4/S5 state according to the configured policy.");

            while (!result && !AbortPending)
            {
                if (_debugLog.IsDebugEnabled)
                    _debugLog.Debug("Polling");

                actualResult = PetsPowerProvider.CurrentProvider.GetSystemState();
                source = PetsPowerProvider.CurrentProvider.GetPowerSource();

                try
                {
                    // This throws on platforms that don't report the deep sleep state.
                    // To avoid this, just fall back to the default value.
                    deepLowPowerS4Signal = PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                }
                catch
                {
                    deepLowPowerS4Signal = DeepSleepState.Active;
                }

                // System state and deep sleep signal are compared as a pair, so S4 with an
                // unexpected signal does not match.
                Tuple<SystemState, DeepSleepState> actual = Tuple.Create(actualResult, deepLowPowerS4Signal);

                // The expected set is rebuilt on every pass from the current configuration; a null
                // result never matches and is logged as an empty state list.
                var expected = MePower.Engine.MeStateValidatorWrapper.ExpectedPowerState(
                                                        new MePower.Engine.MeStateValidator(ConfigMeEntity.SystemBlock.PlatformData.Platform),
                                                        PowerOperation.SleepingS4,
                                                        ConfigMeEntity, InputPowerPackage);
                result = expected != null && expected.Contains(actual);

                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Got {0}", result.ToString());

                ts = DateTime.Now - start;

                if(result)
                    break;

                // Zero and negative values get no special case: with Timeout 0 the first miss
                // already times out, since elapsed time is at least 0.
                if (ts.TotalMilliseconds >= Timeout)
                {
                    if(_debugLog.IsDebugEnabled)
                        _debugLog.Debug("Polling Timeout");
                    // Accepted pairs are joined with " or " and the whole text is upper-cased; a
                    // null expected set prints an empty list.
                    logger.LogResult(string.Format("Polling (for System State: {0}) Timeout!", (expected == null ? string.Empty : string.Join(" or ", expected)).ToUpper()));
                    SystemPowerState = default(SystemState);
                    logger.LogAction("Retrieve power source, system state and Deep S4/S5 signals.");
                    logger.LogResult(string.Format("Platform type: {0}, System State: {1}, Power Source: {2}, DeepS4/S5 signal: {3}", ConfigMeEntity.SystemBlock.PlatformData.PlatformType, actualResult.ToString().ToUpper(), source.ToString().ToUpper(), deepLowPowerS4Signal.ToString().ToUpper()));
                    return false;
                }

                Thread.Sleep(PollingInterval);
            }

            if(_debugLog.IsDebugEnabled)
                _debugLog.Debug("Done Polling");

            // Only true when the loop ended on an abort request, which returns false without
            // logging a result.
            if (!result)
                return false;

            // Only reached when the expected state was found.
            logger.LogResult(string.Format("Done, SUT is in {1}, DeepS4/S5 signal: {2}, powerSource: {3}, polling time {0}.", ts, actualResult, deepLowPowerS4Signal, source));
            // SystemPowerState is set only here and reset on timeout; after an abort it keeps its
            // earlier value.
            SystemPowerState = actualResult;
            PollingTime = ts;
            return true;
        }
    }
}
