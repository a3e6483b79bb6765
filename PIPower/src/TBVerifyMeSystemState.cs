/*
 * Polls the power provider until the system state, and where possible the deep-sleep signal,
 * matches one of the states expected for the configured power trigger, then optionally checks that
 * state again after a further interval. Exec loads timing values from general parameters and gets
 * the expected (SystemState, DeepSleepState) pairs from MeStateValidatorWrapper through
 * GetExpectedState. It may widen that list for platforms that do not tell S4 and S5 apart, and
 * probes whether the provider can report the deep-sleep signal. PollingExpectedState waits for a
 * match within Timeout and records the observed state in SystemPowerState, SystemDeepSleepState
 * and PollingTime. PollingConsistentSignal then takes one later sample against the same list, and
 * on failure firmware status is logged unless an abort is pending.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using APSCommon.General;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using log4net;
using MePower.Engine;
using Power;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Verify that SUTs power state is in the expected state
    /// </summary>
    [TestBlock(Name = "VerifyMeSystemState", Description = "Verify that SUTs power state is in the expected state")]
    internal class TBVerifyMeSystemState : StoppableTB, ITestBlock
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyMeSystemState));
        // Default Timeout
        private const double DEFAULT_TIMEOUT = 1000 * 5 * 60;    //5 min
        // Default Polling Interval
        private const double DEFAULT_POLLING_INTERVAL = 2000;   //2 sec
        private const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000;   //2 sec
        // Default Consistency Interval - was added for S3 to allow waiting if TB polled before power state was set. Allow the Platform to get to the desired state.
        private const double DEFAULT_CONSISTENCY_INTERVAL = 1000 * 5;  // 5 sec
        /// <summary>
        /// Default PollingDelay in ms, which Exec replaces from general parameters. On fully
        /// functional platforms PollingExpectedState waits this long before polling starts.
        /// </summary>
        private const int DEFAULT_POLLING_TIME = 1000 * 42; // 42 sec
        // Current Power Subsystem
        private PowerPackage _currentPowerPackage = PowerPackage.Default;
        public PowerOperation Trigger { get; set; }

        [StoppableTimeout]
        public double Timeout { get; set; }
        [StoppableTimeout]
        public double PollingInterval { get; set; }
        [StoppableTimeout]
        public double PollingDelay { get; set; }
        public PowerPackage InputPowerPackage { get; set; }

        public TimeSpan PollingTime { get; set; }
        /// <summary>
        /// Passed to the validator together with Trigger, InputPowerPackage and the ME entity to
        /// choose the expected states.
        /// </summary>
        public SystemState PreviousSystemPowerState { get; set; }
        public PowerPackage CurrentPowerPackage
        {
            get { return _currentPowerPackage; }
            set { _currentPowerPackage = value; }
        }
        /// <summary>
        /// Set by PollingExpectedState to the observed state on success and to Undefined on
        /// timeout; the consistency failure message reports this value.
        /// </summary>
        public SystemState SystemPowerState { get; set; }
        public DeepSleepState SystemDeepSleepState { get; set; }
        [StoppableTimeout]
        public double ConsistencyInterval { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// Static, so every instance shares the reference last assigned by SetGeneralParameters.
        /// </summary>
        private static List<GeneralParameter> _generalParameters;
        /// <summary>
        /// False when the ME entity has no DeviceBlock; otherwise the provider type decides.
        /// </summary>
        private bool isManualPowerProvider()
        {
            return (ConfigMeEntity.DeviceBlock != null && PowerProviderHelper.IsManualProvider(ConfigMeEntity.DeviceBlock.Aps.ProviderType));
        }

        /// <summary>
        /// Defaults in ms: Timeout 300000, PollingInterval 2000, ConsistencyInterval 5000,
        /// PollingDelay 42000. Exec later replaces the last two from general parameters.
        /// </summary>
        public TBVerifyMeSystemState()
        {
            Timeout = DEFAULT_TIMEOUT;
            PollingInterval = DEFAULT_POLLING_INTERVAL; 
            ConsistencyInterval = DEFAULT_CONSISTENCY_INTERVAL;
            PollingDelay = DEFAULT_POLLING_TIME;
        }

        public bool Exec(ref IResultLogger logger)
        {
            // Applied before logging, so the reported polling interval reflects a manual provider.
            if (isManualPowerProvider())
                PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;

            // Overwrites ConsistencyInterval and PollingDelay, so values set on the block before
            // Exec are replaced. Each loaded value then passes through
            // ParameterInfo.GetGeneralParameterTime, which must follow this call.
            SetGeneralParameters();

            ConsistencyInterval = ParameterInfo.GetGeneralParameterTime(ConsistencyInterval);
            PollingDelay = ParameterInfo.GetGeneralParameterTime(PollingDelay);

            

            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));
            logger.LogActionAndResult("Trigger", Trigger.ToString());
            logger.LogAction("Configured Low Power Details");
            logger.LogResult("LowPowerConfiguration: {0},  LowPowerPolicy: {1},  LowPowerSourcePolicy:{2} ",
                ConfigMeEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled.ToString().ToUpper(),
                        ConfigMeEntity.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios.ToString(),
                        ConfigMeEntity.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy.ToString().ToUpper());
            // startTime is taken before the expected states are computed, but PollingExpectedState
            // resets its own copy after the optional delay.
            DateTime startTime = DateTime.Now;

            List<Tuple<SystemState, DeepSleepState>> expectedSystemState = GetExpectedState(logger);

            //added this check for current generation of platform (Extreme Peak)
            if ((ConfigSystemBlock.PlatformData.Platform >= PlatformVersion.ExtremePeak1) &&
                ConfigSystemBlock.PlatformData.PlatformType == PlatformType.U_Y && 
                ConfigSystemBlock.PlatformData.DontDistinguishS4S5)
            {
                logger.LogActionAndResult(@"Don't distinguish between S4 and S5", @"Enabled");
                if (Trigger == PowerOperation.Sx_Exit_RTCCPU || Trigger == PowerOperation.Sx_Exit_PWRBTN ||
                    Trigger == PowerOperation.Sx_Exit_WOW || Trigger == PowerOperation.EXECUTABLE ||
                    Trigger == PowerOperation.G3_Exit)
                {
                    if (expectedSystemState.FindIndex(s => s.Item1 == SystemState.S4) != -1)
                    {
                        expectedSystemState.Add(new Tuple<SystemState, DeepSleepState>(SystemState.S5, DeepSleepState.S5));
                    }
                    if (expectedSystemState.FindIndex(s => s.Item2 == DeepSleepState.Deep_Sleep_State_2) != -1)
                    {
                        expectedSystemState.Add(new Tuple<SystemState, DeepSleepState>(SystemState.S5, DeepSleepState.Deep_Sleep_State_3));
                    }

                }
                if (Trigger == PowerOperation.S3_Exit)
                {
                    if (expectedSystemState.FindIndex(s => s.Item1 == SystemState.S3) != -1)
                    {
                        expectedSystemState.Add(new Tuple<SystemState, DeepSleepState>(SystemState.S4, DeepSleepState.Deep_Sleep_State_2));
                    }
                    if (expectedSystemState.FindIndex(s => s.Item2 == DeepSleepState.Deep_Sleep_State_3) != -1)
                    {
                        expectedSystemState.Add(new Tuple<SystemState, DeepSleepState>(SystemState.S5, DeepSleepState.S5));
                    }
                }
            }

            // Stays false unless DeepSx is enabled, or an Sx entry runs on a Connected Standby
            // platform with S0 low power idle in BIOS. While false, only the system state is
            // compared.
            bool deepSxSignalSupported = false;
            //Check whether the current provider supports retrieving the Deep Sleep Signal, if not, verification to be skipped.
            if (ConfigMeEntity.SystemBlock.PlatformData.LowPower.DeepSxEnabled ||
               (ConfigSystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.Connected_Standby &&
                ConfigSystemBlock.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.S0Low_Power_Idle &&
                Trigger == PowerOperation.Sx_ENTRY))
            {
                logger.LogAction("Check whether the current power provider supports retrieving the Deep Sleep Signal");
                try
                {
                    // Called only as a probe and its result is discarded. NotSupportedException
                    // disables the deep-sleep comparison; any other exception leaves Exec.
                    PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                    deepSxSignalSupported = true;
                    logger.LogResult("Operation supported");
                }
                catch (NotSupportedException ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                    deepSxSignalSupported = false;
                    logger.LogResult("The operation is not supported and therefore the Deep Sleep Signal will not be verified");
                }
            }
           
            // A failed poll stops Exec before the consistency check. If an abort is already
            // pending, neither polling step runs and Exec reaches return true.
            if (!AbortPending && !PollingExpectedState(ref logger, expectedSystemState, deepSxSignalSupported, startTime))
            {
                if (!AbortPending)
                    FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity);
                return false;
            }

            // A ConsistencyInterval of 0 or less skips the second check, so the first poll alone
            // decides.
            if (ConsistencyInterval > 0 && !AbortPending)
            {
                bool result = PollingConsistentSignal(ref logger, expectedSystemState, deepSxSignalSupported);
                if (!result && !AbortPending)
                    FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity);
                return result;
            }

            return true;
        }

        private void SetGeneralParameters()
        {
            _generalParameters = GeneralParameters.Instance;
            // Both values are read from the Time section under the VerifyMeSystemState entry and
            // parsed with UnitConversion.DoubleParse.
            GeneralParameterValueTypes section = GeneralParameterValueTypes.Time;
            PollingDelay =
                UnitConversion.DoubleParse(GeneralParameters.Instance.GetValuesBySectionAndName(section,
                    "VerifyMeSystemState", "PollingDelay"));
            ConsistencyInterval =
                UnitConversion.DoubleParse(GeneralParameters.Instance.GetValuesBySectionAndName(section,
                    "VerifyMeSystemState", "ConsistencyInterval"));
        }

        private List<Tuple<SystemState, DeepSleepState>> GetExpectedState(IResultLogger logger)
        {
            //read current power pkg from configuration 
            PowerPackage currentPkgPolicy = CurrentPowerPackage;
            // if power pkg param was set, we print it.
            if (CurrentPowerPackage != PowerPackage.Default)
            {
                logger.LogActionAndResult("CurrentPowerPackage Parameter was set", "Value: " + CurrentPowerPackage.ToString());
            }
            PowerSource powerSource; //out parameter for expected state
            // The validator is built for the configured platform; currentPkgPolicy may come back
            // changed and powerSource is filled, and both are logged below.
            List<Tuple<SystemState, DeepSleepState>> expectedState = MeStateValidatorWrapper.ExpectedPowerState(
                    new MeStateValidator(ConfigMeEntity.SystemBlock.PlatformData.Platform),
                        Trigger, ConfigMeEntity, InputPowerPackage, PreviousSystemPowerState, ref currentPkgPolicy, out powerSource);

            logger.LogAction("Current System Configuration");
            logger.LogResult("Power Policy: {0},  Power Source: {1},  Platform Type:{2} ",
                currentPkgPolicy.ToString().ToUpper(), powerSource.ToString().ToUpper(), ConfigMeEntity.SystemBlock.PlatformData.PlatformType.ToString().ToUpper());
            // The expected state is logged here only for a single-pair list; with several pairs,
            // the polling message lists them instead.
            if (expectedState.Count == 1)
            {
                logger.LogAction("Expected System State");
                string result = "System State: " + expectedState[0].Item1.ToString().ToUpper();

                // Same condition as the deep-sleep probe in Exec, so the signal is printed only
                // when it may be checked.
                if (ConfigMeEntity.SystemBlock.PlatformData.LowPower.DeepSxEnabled ||
                   (ConfigSystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.Connected_Standby &&
                    ConfigSystemBlock.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.S0Low_Power_Idle &&
                    Trigger == PowerOperation.Sx_ENTRY))
                {
                    result += ", Deep Sleep Signal: " + expectedState[0].Item2.ToString().ToUpper();
                }
                logger.LogResult(result);
            }
            return expectedState;
        }

        /// <summary>
        /// Returns true once a sample matches an expected pair, and false on an empty list or
        /// timeout. startTime is a value copy, so resetting it here does not affect Exec.
        /// </summary>
        private bool PollingExpectedState(ref IResultLogger logger, List<Tuple<SystemState, DeepSleepState>> expectedState, bool deepSxSignalSupported,DateTime startTime)
        {
            //Polling
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Start Polling");

            Power.PetsPowerProvider.CurrentProvider.GetPowerSource();

            // On fully functional platforms the PollingDelay wait happens first and startTime is
            // reset afterwards, so the delay does not count against Timeout.
            if (ConfigSystemBlock.PlatformData.IsFullFunctional)
            {
                Wait((int)PollingDelay);
                startTime = DateTime.Now;
                logger.LogActionAndResult("Polling Delay Time", string.Format("{0} seconds", PollingDelay/Const.SECOND));
            }

            string result = string.Empty;

            // An empty list means the validator had no rule for this trigger; returning false
            // makes Exec log firmware status.
            if (expectedState.Count == 0)
            {
                logger.LogAction("Start polling");
                logger.LogResult("No Rule found for specified power trigger");
                return false;
            }

            TimeSpan pollingTime;
            SystemState systemState = SystemState.Undefined;
            DeepSleepState deepSx = DeepSleepState.Undefined;

            bool isExpectedState = false, pollingNeeded = true;
            System.Text.StringBuilder expectedString = new System.Text.StringBuilder();
            foreach (Tuple<SystemState, DeepSleepState> pair in expectedState)
            {
                if (deepSxSignalSupported)
                {
                    expectedString.AppendFormat("for System State {0}, Deep Sleep Signal {1} or ", pair.Item1, pair.Item2);
                }
                else
                {
                    expectedString.AppendFormat("for System State {0} or ", pair.Item1);
                }
            }

            // Removes the trailing separator, so two pairs read as "for System State S3 or for
            // System State S4".
            if (expectedString.ToString().EndsWith(" or "))
            {
                expectedString = expectedString.Remove(expectedString.Length - 4, 4);  //remove last " or "
            }
            result = string.Format("Start polling {0} ", expectedString);

            logger.LogAction(result);

            pollingTime = DateTime.Now - startTime;
            while (pollingNeeded && !AbortPending)
            {
                if (_debugLog.IsDebugEnabled) _debugLog.Debug("Polling");
                pollingTime = DateTime.Now - startTime;

                // Each expected pair gets its own ConsistencyInterval wait and a fresh sample, so
                // one pass over a two-pair list with a 5000 ms interval takes at least 10 s.
                foreach (Tuple<SystemState, DeepSleepState> pair in expectedState)  //polling the different options of a state
                {
                    Wait((int)ConsistencyInterval);
                    systemState = Power.PetsPowerProvider.CurrentProvider.GetSystemState();
                    pollingTime = DateTime.Now - startTime;

                    if (deepSxSignalSupported)
                    {
                        deepSx = Power.PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                    }
        
                    //check if its consistently the current state for "ConsistancyInterval" seconds  
                    if ((systemState & pair.Item1) != SystemState.NONE)
                    {
                        //Check from ME Status is long a ways away. we have to use the GetDeepSleepState because its really triggered from the ATSE.                        
                        if (!deepSxSignalSupported || (deepSx == pair.Item2))
                        {
                            isExpectedState = true;
                            break;
                        }
                    }
                }
                if (isExpectedState)
                {
                    break;
                }
                // Timeout is checked only after a full pass over the pairs, so the real wait can
                // exceed Timeout by up to one pass.
                if (pollingTime.TotalMilliseconds >= Timeout)
                {
                    if (_debugLog.IsDebugEnabled) _debugLog.Debug("Failed. Polling Timeout");
                    // Reports the last sample taken, which belongs to the final pair tried in that
                    // pass.
                    logger.LogResult($"Failed. Polling timeout, the current system state is {systemState}, Deep Sleep State {deepSx}");
                    SystemPowerState = SystemState.Undefined;
                    // Returning pollingNeeded here returns false.
                    pollingNeeded = false;
                    return pollingNeeded;
                }
            }

            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Done Polling");

            // An abort that ends the loop also reaches this success report, and the method then
            // returns true.
            result = deepSxSignalSupported ?
                string.Format("Succeeded, SUT is in {0}, Deep Sleep State {1} . Polling time for Expected State is {2} sec.", systemState, deepSx, pollingTime.TotalMilliseconds / Const.SECOND) :
                string.Format("Succeeded, SUT is in {0}. Polling time for Expected State is {1} sec.", systemState, pollingTime.TotalMilliseconds / Const.SECOND);

            logger.LogResult(result);
            //save systems state in proper powerstate.
            SystemPowerState = systemState;
            SystemDeepSleepState = deepSx;
            PollingTime = pollingTime;

            //check if its consistently the current state for "ConsistancyInterval" seconds
            pollingNeeded = true;
            return pollingNeeded;
        }

        /// <summary>
        /// Takes a single sample after one ConsistencyInterval wait, rather than sampling
        /// throughout it. It passes if that sample matches any expected pair under the same rules
        /// as PollingExpectedState.
        /// </summary>
        private bool PollingConsistentSignal(ref IResultLogger logger, List<Tuple<SystemState, DeepSleepState>> expectedState, bool deepSxSignalSupported)
        {
            string result = string.Empty;

            // Same empty-list rule as polling: no rule for the trigger fails the check.
            if (expectedState.Count == 0)
            {
                logger.LogAction("Start checking consistency");
                logger.LogResult("No Rule found for specified power trigger");
                return false;
            }

            SystemState systemState = SystemState.Undefined;
            DeepSleepState deepSx = DeepSleepState.Undefined;

            System.Text.StringBuilder expectedString = new System.Text.StringBuilder();
            foreach (Tuple<SystemState, DeepSleepState> pair in expectedState)
            {
                if (deepSxSignalSupported)
                {
                    expectedString.AppendFormat("Check that the system state stays {0}, and the deep sleep signal stays {1} or ", pair.Item1, pair.Item2);
                }
                else
                {
                    expectedString.AppendFormat("Check that the system state stays {0} or ", pair.Item1);
                }            
            }

            if (expectedString.ToString().EndsWith(" or "))
            {
                expectedString = expectedString.Remove(expectedString.Length - 4, 4);  //remove last " or "
            }
            result = string.Format("Start checking consistency. {0}, for {1} sec", expectedString, ConsistencyInterval / Const.SECOND);

            logger.LogAction(result);

            //Start consistency polling
            Wait((int)ConsistencyInterval);

            systemState = Power.PetsPowerProvider.CurrentProvider.GetSystemState();
            // Forbidden only fills the unsupported case; the comparison below skips deepSx then.
            deepSx = DeepSleepState.Forbidden;
            if (deepSxSignalSupported)
            {
                deepSx = Power.PetsPowerProvider.CurrentProvider.GetDeepSleepState();
            }

            foreach (Tuple<SystemState, DeepSleepState> pair in expectedState)  //polling the different options of a state
            {                
                //check if its consistently the current state for "ConsistancyInterval" seconds  
                if ((systemState & pair.Item1) != SystemState.NONE)
                {
                    //Check from ME Status is long a ways away. we have to use the GetDeepSleepState because its really triggered from the ATSE.                        
                    if (!deepSxSignalSupported || (deepSx == pair.Item2))
                    {
                        // With the deep-sleep signal checked, the matched pair is printed in tuple
                        // form; otherwise only its system state is printed.
                        result = deepSxSignalSupported ? 
                            string.Format("Succeeded, SUT stays in {0} for {1} sec", pair, ConsistencyInterval / Const.SECOND) : 
                            string.Format("Succeeded, SUT stays in {0} for {1} sec", pair.Item1, ConsistencyInterval / Const.SECOND);

                        logger.LogResult(result);
                        return true;
                    }
                }
            }

            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Done checking for consistency timeout");
            // The failure text names the state recorded by PollingExpectedState, not the one just
            // sampled.
            result = deepSxSignalSupported ? 
                string.Format("Failed Consistency: SUT didn't stay in {0} {1}", SystemPowerState, SystemDeepSleepState) :
                string.Format("Failed Consistency: SUT didn't stay in {0}", SystemPowerState);

            if (_debugLog.IsDebugEnabled) _debugLog.Debug(result);

            logger.LogResult(result);

            return false;
        }
    }
}
