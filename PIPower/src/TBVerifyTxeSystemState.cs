/*
 * Waits until the system under test reaches the power state expected after a given power trigger,
 * then can confirm that it stays there. Exec asks a TXE state validator for the acceptable states
 * and probes whether the power provider can report the deep sleep signal. It then polls the
 * provider's system state until one acceptable state matches or Timeout elapses. When
 * ConsistencyInterval is positive, it reads the state once more after that interval.
 * SystemPowerState and PollingTime carry the polled result out of the block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using log4net;
using Power;
using PowerDataStructure;
using PetsPowerDataStructure;
using TxePower;
using Utils.ResultsLog;
using Utils;
using Utils.Exceptions;

namespace PIPower
{
    [TestBlock(Name = "VerifyTxeSystemState", Description = "Verify that SUTs power state is in the expected state")]
    public class TBVerifyTxeSystemState : StoppableTB, ITestBlock
    {
        private const double DEFAULT_TIMEOUT = 5 * 60 * 1000; //5 minutes, in ms
        private const double DEFAULT_POLLING_INTERVAL = 2000; // 2 seconds, in ms
        private const int DEFAULT_MANUAL_POLLING_INTERVAL = 2000; // 2 seconds, in ms
        private const int DEFAULT_STABLE_DELAY = 5000; // in ms
        private const int DEFAULT_CONSISTENCY_INTERVAL = 4000; // in ms

        /// <summary>
        /// Set only by GetExpectedState. When true, it is passed to the validator and makes
        /// PollingExpectedState wait 20 seconds before polling. Nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool SupportG3onS4S5;

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyMeSystemState));

        public PowerOperation Trigger { get; set; }

        [StoppableTimeout]
        public double Timeout { get; set; }

        public double PollingInterval { get; set; }

        public int StabilityDelay { get; set; }

        private PowerPackage _currentPowerPackage = PowerPackage.Undefined;

        public PowerPackage CurrentPowerPackage 
        { 
            get
            {
                return _currentPowerPackage;
            }
            set
            {
                _currentPowerPackage = value;
            }
        }

        public int ConsistencyInterval { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        /// <summary>
        /// False when the system entity has no DeviceBlock; otherwise the configured provider type
        /// decides.
        /// </summary>
        private bool isManualPowerProvider()
        {
            return 
                ConfigSystemEntity.DeviceBlock != null &&
                PowerProviderHelper.IsManualProvider(ConfigSystemEntity.DeviceBlock.Aps.ProviderType);
        }

        /// <summary>
        /// Defaults are a 5 minute timeout, a 2 second polling interval, a 4 second consistency
        /// interval and a 5 second stability delay. Callers can overwrite these properties before
        /// Exec.
        /// </summary>
        public TBVerifyTxeSystemState() 
        {
            Timeout = DEFAULT_TIMEOUT;
            PollingInterval = DEFAULT_POLLING_INTERVAL;
            ConsistencyInterval = DEFAULT_CONSISTENCY_INTERVAL;
            StabilityDelay = DEFAULT_STABLE_DELAY;
        }

        public TimeSpan PollingTime { get; set; }

        public SystemState SystemPowerState { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // For a manual provider, PollingInterval is forced back to the 2 second default even
            // if a caller set another value.
            if (isManualPowerProvider())
            {
                PollingInterval = DEFAULT_POLLING_INTERVAL; // for manual power provider I overridden this parameter fully because firmware need time to update the signals consistently
            }

            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", (Timeout / 1000.0)));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", (PollingInterval / 1000.0)));
            logger.LogActionAndResult("Trigger", Trigger.ToString());

            // Captured before the expected-state lookup and the deep sleep probe, so the time they
            // take counts toward Timeout.
            DateTime startTime = DateTime.Now;

            // get the expected state from the TxeStateValidator
            var expectedState = GetExpectedState(logger);

            // check the supported signal for DeepSx
            Boolean deepSxSignalSupported = false;
            // The probe runs only when DeepSx is enabled in the platform data. Only
            // NotSupportedException is caught; any other failure from the provider propagates out
            // of Exec.
            if (ConfigSystemEntity.SystemBlock.PlatformData.LowPower.DeepSxEnabled && !AbortPending)
            {
                string signal = string.Format("Check whether the current power provider supports retrieving the Deep Sleep Signal");

                logger.LogAction(signal);
                try
                {
                    PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                    deepSxSignalSupported = true;
                    logger.LogResult("Operation supported");

                }
                catch (NotSupportedException ex)
                {
                    // The exception goes only to the debug log, and the block continues without
                    // the deep sleep check.
                    ex.ReportToDebugLog(_debugLog);
                    deepSxSignalSupported = false;
                    logger.LogResult("The operation is not supported and therefore the Deep Sleep Signal will not be verified");
                }
            }

            // polling to turn on all the required signals such as PowerDetected or WakeGood
            if (!AbortPending && !PollingExpectedState(ref logger, expectedState, deepSxSignalSupported, startTime))
            {
                // Reached only when polling ran and returned false. If an abort is already
                // pending, polling is skipped and Exec falls through to return true.
                FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false);
                return false;
            }

            // A ConsistencyInterval of zero or less skips the second check, so success then rests
            // on the polling result alone.
            if (ConsistencyInterval > 0 && !AbortPending)
            {
                FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false);
                // polling for consistency in turned on signals such as PowerDetected or WakeGood
                return PollingConsistentSignal(ref logger, expectedState, deepSxSignalSupported);
            }
            else
            {
                if (!AbortPending)
                {
                    FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false);
                }
            }

            return true;
        }

        private List<Tuple<SystemState, DeepSleepState>> GetExpectedState(IResultLogger logger)
        {
            var currentPackage = CurrentPowerPackage;
            if (CurrentPowerPackage != PowerPackage.Undefined)
            {
                logger.LogActionAndResult("CurrentPowerPackage Parameter was set", "Value: " + CurrentPowerPackage);
            }
            // G3 replaces S4/S5 only when the platform supports it, the provider reports AC power
            // and the trigger is one of the four listed. Otherwise the field keeps its earlier
            // value.
            if (ConfigSystemEntity.SystemBlock.PlatformData.SupportG3onS4S5 &&  PetsPowerProvider.CurrentProvider.GetPowerSource() == PowerSource.AC)
            {
                if (Trigger == PowerOperation.ReconnectAC || Trigger == PowerOperation.NetArming ||Trigger == PowerOperation.RestartMachine || Trigger == PowerOperation.S5toAC)
                {
                    //S4/S5 in presence of AC is replace by G3
                    SupportG3onS4S5 = true;
                }
            }
            PowerSource CurrentSource;
            // The validator returns a list of acceptable (SystemState, DeepSleepState) pairs and
            // reports the current power source through the out parameter. An empty list makes both
            // polling methods fail.
            var expectedState = TxeStateValidatorWrapper.ExpectedState(
                 new TxeStateValidator(ConfigSystemEntity.SystemBlock.PlatformData.Platform), Trigger, SupportG3onS4S5, out CurrentSource);
            logger.LogAction("Current System Configuration");
            logger.LogResult("Power Source: {0} ", CurrentSource.ToString().ToUpper());
            // With several acceptable states nothing is logged here; PollingExpectedState lists
            // them all in its start message instead.
            if (expectedState.Count == 1)
            {
                logger.LogAction("Expected System State");
                logger.LogResult("System State: " + expectedState[0].Item1.ToString().ToUpper());
            }
            return expectedState;
        }

        private bool PollingExpectedState(ref IResultLogger logger, List<Tuple<SystemState,DeepSleepState>> expectedState, Boolean deepSxSignalSupported, DateTime startTime)
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Start Polling");
            }
            string polingStartString = String.Empty;
            // An empty list means the validator has no rule for this trigger, so polling fails at
            // once without waiting.
            if (expectedState.Count == 0)
            {
                logger.LogAction("Start polling");
                logger.LogResult("No Rule found for specified power trigger");
                return false;
            }
            TimeSpan pollingTime;
            SystemState state;
            Boolean succeededPolling = false;
            Boolean continuePolling;

            // For two entries this builds "for System State A or for System State B". The trailing
            // four-character " or " is then trimmed.
            StringBuilder description = new StringBuilder();
            foreach (Tuple<SystemState, DeepSleepState> exState in expectedState)
            {
                description.AppendFormat("for System State {0} or ", exState.Item1);   
            }
            if (description.ToString().EndsWith(" or "))
            {
                description.Remove(description.Length - 4, 4);
            }
            polingStartString = string.Format("Start polling {0} ", description);
            
            // wait for S4/S5 - The warm boot trigger is not like cold boot - where the host pulls the SLP_S4/SLP_S3 pins according to ICCs.
            if (SupportG3onS4S5)
            {
                // This pause counts toward Timeout, because elapsed time is measured from
                // startTime.
                Wait(20000);
            }
            logger.LogAction(polingStartString);
            pollingTime = DateTime.Now - startTime;
            state = SystemState.Undefined;
            succeededPolling = false;
            continuePolling = true;
            while (continuePolling && !AbortPending)
            {
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("Polling");
                }
                pollingTime = DateTime.Now - startTime;
                // Each expected entry costs one Wait(ConsistencyInterval) and one fresh read. With
                // two entries and the 4000 ms default, one pass therefore takes at least 8
                // seconds.
                foreach (var exState in expectedState)
                {
                    Wait(ConsistencyInterval);  
                    state = PetsPowerProvider.CurrentProvider.GetSystemState(); 
                    pollingTime = DateTime.Now - startTime;
                    // SystemState is tested as bit flags: any overlap between the state read and
                    // the expected state counts as a match.
                    if ((state & exState.Item1) != 0)// check only S0, S3, S4 or S5 are allowed to be passed here
                    {
                        succeededPolling = true;
                        break;
                    }
                }
                if (succeededPolling) break;
                // Timeout is checked only after a full pass, so the last pass can run past it by
                // up to one pass's waits. On timeout, SystemPowerState is reset to Undefined and
                // PollingTime is left unchanged.
                if (pollingTime.TotalMilliseconds >= Timeout)
                {
                    if (_debugLog.IsDebugEnabled)
                    {
                        _debugLog.Debug("Failed. Polling Timeout");
                    }
                    logger.LogResult(string.Format("Failed. Polling timeout, the current system state is {0}", state));
                    SystemPowerState = SystemState.Undefined;
                    continuePolling = false;
                    return continuePolling;
                }
            }
            // Reached on a match, or when an abort ends the loop. In the abort case, the last
            // state read, possibly Undefined, is reported as succeeded.
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Done Polling");
            }
            polingStartString = deepSxSignalSupported ?
                String.Format("Succeeded, SUT is in {0}. Polling time for Expected State is {1} sec.",state, pollingTime.TotalMilliseconds / Const.SECOND) :
                String.Format("Succeeded, SUT is in {0}. Polling time for Expected State is {1} sec.",state, pollingTime.TotalMilliseconds / Const.SECOND);
            logger.LogResult(polingStartString);
            // These two properties are the block's outputs; PollingConsistentSignal also uses
            // SystemPowerState in its failure message.
            SystemPowerState = state;
            PollingTime = pollingTime;
            continuePolling = true;
            return continuePolling;
        }

        private bool PollingConsistentSignal(ref IResultLogger logger, List<Tuple<SystemState, DeepSleepState>> expectedState, Boolean deepSxSignalSupported)
        {
            string consistencyStartString = String.Empty;
            if (expectedState.Count == 0)
            {
                logger.LogAction("Start checking consistency");
                logger.LogResult("No Rule found for specified power trigger");
                return false;
            }
            SystemState state;
            StringBuilder description = new StringBuilder();
            foreach (Tuple<SystemState, DeepSleepState> exState in expectedState)
            {
                description.AppendFormat("Check that the system state stays {0} or ",exState.Item1);
            }
            if (description.ToString().EndsWith(" or "))
            {
                description.Remove(description.Length - 4, 4);
            }
            // ConsistencyInterval / Const.SECOND is integer division, so 4000 logs as "4" and 1500 would
            // log as "1".
            consistencyStartString = string.Format("Start checking consistency. {0}, for {1} sec", description, ConsistencyInterval / Const.SECOND);
            logger.LogAction(consistencyStartString);
            // Unlike polling, the consistency check is a single read after one ConsistencyInterval
            // wait, not repeated sampling across the interval.
            Wait(ConsistencyInterval);
            state = PetsPowerProvider.CurrentProvider.GetSystemState();     

            foreach (var exState in expectedState)
            {
                if ((state & exState.Item1) != 0)//only S0, S4 or S5 are allowed to be passed here
                {
                    // With deep sleep support the whole pair is printed; otherwise only the system
                    // state is printed.
                    consistencyStartString = deepSxSignalSupported ?
                        string.Format("Succeeded, SUT stays in {0} for {1} sec", exState, ConsistencyInterval / Const.SECOND) : 
                        string.Format("Succeeded, SUT stays in {0} for {1} sec", exState.Item1, ConsistencyInterval / Const.SECOND);
                    logger.LogResult(consistencyStartString);
                    return true;
                }
            }
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Done checking for consistency timeout");
            }
            // The message names the state found during polling, not the state that was just read.
            consistencyStartString = string.Format("Failed Consistency: SUT didn't stay in {0}", SystemPowerState);
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug(consistencyStartString);
            }
            logger.LogResult(consistencyStartString);
            return false;
        }
    }
}
