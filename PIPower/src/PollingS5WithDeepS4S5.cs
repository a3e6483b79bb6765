using System;
using System.Collections.Generic;

using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using PetsPowerDataStructure;
using PowerDataStructure;
using ConfigCore.DataStructure.Entiteis;
using System.ServiceProcess;
using log4net;
using ConfigCore.DataStructure.DevicesData;
using Power;
using MePower.Engine;

namespace PIPower
{
    #region PollingS5WithDeepS4S5

    /// <summary>
    ///   <para>Polling S5 state and DeepS4/S5 state according to configured policy.</para>
    /// </summary>
    /// <description>
    ///    <para>This test blocks repeatedly polls for the S5 signal from remote power switch <br />
    ///          until successful or until timeout occurs. After System State signal S5
    ///          has been receive PollingS5WithDeepS4S5 should verify also Deep S4/S5 signal state<br />
    ///          Here is a matrix that describe the exspected states according to the configured policies:        
    ///    </para>
    ///    <list type="bullet">
    ///        <listheader>        
    ///            <term>Lower-power policy configuration</term>
    ///            <term>DeepS4/S5 signal state</term>
    ///            <term>System State</term>
    ///            <term>Polling Action</term>
    ///        </listheader>
    ///        <item>
    ///            <term>OFF</term>
    ///            <term>0</term>
    ///            <term>S5</term>
    ///            <term>Full polling</term>
    ///        </item>
    ///        <item>
    ///            <term>ON</term>
    ///            <term>1</term>
    ///            <term>S5 (G2.S5)</term>
    ///            <term>Full polling</term>
    ///        </item>
    ///        <item>
    ///            <term>ON</term>
    ///            <term>0</term>
    ///            <term>S5 (G3.S5)</term>
    ///            <term>Polling Finished</term>
    ///        </item>
    ///    </list>
    /// </description>
    [TDK.TestBlock(Name = "PollingS5orDeepS4S5",
        Description = "Polling S5 state and DeepS4/S5 state according to "
            + "configured policy")]
    [Obsolete("This TB is no more used, instead use VerifyMeSystemState")]
    public class PollingS5WithDeepS4S5 : StoppableTB, ITestBlock
    {
        #region Public Attributes
        /// <summary>
        /// Total time polling TB is going to wait
        /// </summary>
        /// <remarks>
        /// <para>Maximum time allowed to wait for achieving final state. </para>
        /// </remarks>
        [TDK.StoppableTimeout]
        public int Timeout { get; set; }

        /// <summary>
        /// Polling interval expressed in milliseconds
        /// </summary>
        /// <remarks>
        /// <para>Time expressed in milliseconds between verification called.</para>
        /// </remarks>
        public int PollingInterval { get; set; }

        /// <summary>
        /// Gets or Sets current platform state after power button override use.
        /// </summary>
        public bool IsAfterPowerButtonOverride { get; set; }

        /// <summary>
        /// Configuration containing all Me device details
        /// </summary>
        [TDK.ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// Configuration containing all System and Me device details
        /// </summary>
        [TDK.ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// If false then in case of Lower power system state S4;S5 will fail S5;S5
        /// If true then checking if Lower power system state S5;S5 and then accept it as correct
        /// </summary>
        /// <remarks>
        /// <para/>
        /// <br/>This is needed to support SOFIA capsules that report S4 when S5 is required
        /// <br/>We leave the default option as false so be careful when running other SOFIA capsules
        /// </remarks>
        public bool AcceptS4S5SignalSwap { get; set; }
        #endregion

        #region Private Attributes
        /// <summary>
        /// Used when the PollingInterval property is left at zero; the value is in milliseconds.
        /// </summary>
        private const int DEFAULT_POLLING_INTERVAL = 250;
        /// <summary>
        /// Takes the place of any configured interval whenever the power provider is manual, so a
        /// slower cadence is used for that provider.
        /// </summary>
        private const int DEFAULT_MANUAL_POLLING_INTERVAL = 2000;

        private static readonly ILog _debugLog = log4net.LogManager.GetLogger(typeof(PollingS5WithDeepS4S5));

        #endregion

        #region Constructors
        /// <summary>
        /// Class Constructor
        /// </summary>
        public PollingS5WithDeepS4S5()
        {
            // By default an S4 report does not stand in for S5, so capsules that report S4 fail
            // unless this flag is set.
            AcceptS4S5SignalSwap = false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Update Polling Interval in case of manual power provider  
        /// </summary>
        /// <param name="apsDevice">Aps Entity for getting the provider type</param>
        /// <returns>wether the polling interval was update to DEFAULT_MANUAL_POLLING_INTERVAL</returns>
        private bool UpdatePollingIntervalNeeded(ApsDevice apsDevice)
        {
            // This only reports whether the provider is manual and leaves the assignment to the caller.
            return PowerProviderHelper.IsManualProvider(apsDevice.ProviderType);
        }
        #endregion

        #region ITestBlock Members
        /// <summary>
        /// Polls until the platform's (system state, deep-sleep signal) pair matches the first
        /// expected state, or until the timeout. Returns false on timeout and true on a match or an
        /// abort.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            // The manual-provider override runs before the zero check, so with a manual provider
            // the configured PollingInterval is always replaced by 2000.
            if (UpdatePollingIntervalNeeded(ConfigMeEntity.DeviceBlock.Aps))
            {
                PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
            }

            bool wasOk = false;
            // A zero interval becomes 250 ms. The interval is only logged here and is never waited
            // on, so polls run back to back.
            PollingInterval = PollingInterval == 0 ? DEFAULT_POLLING_INTERVAL : PollingInterval;

            logger.LogActionAndResult("Polling Interval (time to wait before each try)", $"{PollingInterval}ms");
            logger.LogActionAndResult("Timeout", $"{Timeout}ms");

            //start timer
            DateTime start = DateTime.Now;
            TimeSpan totalWaitingTime = new TimeSpan(0);
            // These start undefined so that the timeout report has values even in odd cases. Each
            // pass overwrites them before any use.
            SystemState lastSystemState = SystemState.STATE_UNDEFINED;
            PowerSource lastPowerSource = PowerSource.POWER_SOURCE_UNDEFINED;

            // needed to support all lower power modes
            DeepSleepState lastDeepSleepSignalState = DeepSleepState.DEEP_SLEEP_LOW; 

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Start Polling");
            }

            logger.LogAction(
                "Start Polling for S5 or DeepS4/S5 state according to the configured policy.");

            while (!wasOk
                && !AbortPending)
            {
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("Polling");
                }

                // Get current platform state, sleep state and DS4/5 signals 
 
                lastSystemState = PetsPowerProvider.CurrentProvider.GetSystemState();
                // Only the deep-sleep read is guarded. A failure reading the system state or power
                // source propagates out of Exec.
                lastPowerSource = PetsPowerProvider.CurrentProvider.GetPowerSource();
                try
                {
                    // Any failure on this read counts as a LOW signal, so platforms without the
                    // signal can still match expected states that use LOW.
                    lastDeepSleepSignalState = PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                }
                catch
                {
                    // if receives excpetion then the we assume the lower power mode is false
                    lastDeepSleepSignalState = DeepSleepState.DEEP_SLEEP_LOW;
                }

                // Build Current platform state using is Deep S4/S5 signal and sleep state signal
                Tuple<SystemState, DeepSleepState> currentPlatformState = Tuple.Create(lastSystemState, lastDeepSleepSignalState);

                // Get Expected power states according to the current parameters
                List<Tuple<SystemState, DeepSleepState>> oPlatformExpectedStates =
                    MePower.Engine.MeStateValidatorWrapper.ExpectedPowerState(
                        new MePower.Engine.MeStateValidator(ConfigMeEntity.SystemBlock.PlatformData.Platform),
                        PetsPowerDataStructure.PowerOperation.HOST_POWER_DOWN, 
                        ConfigMeEntity, this.InputPowerPackage);

                // With the swap enabled, the first expected S5 entry is replaced by a single S4
                // entry that keeps its deep-sleep value. The break must follow the Clear, because
                // the loop is still enumerating the list it just changed.
                foreach (Tuple<SystemState, DeepSleepState> oExpectedPlatformState in oPlatformExpectedStates)
                {
                    if (oExpectedPlatformState.Item1 == SystemState.S5
                        && AcceptS4S5SignalSwap)
                    {
                        oPlatformExpectedStates.Clear();
                        oPlatformExpectedStates.Add(
                            new Tuple<SystemState, DeepSleepState>(
                                SystemState.S4, oExpectedPlatformState.Item2
                                )
                            );
                        break;
                    }
                }

                // Comparing current Platform state (SystemPercentState + DeepS4/S5 signal state) with the expected 
                wasOk = currentPlatformState.Equals(oPlatformExpectedStates[0]);

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.DebugFormat("Got {0}", wasOk.ToString());
                }

                //stop timer
                totalWaitingTime = DateTime.Now - start;

                if (wasOk)
                {
                    break;
                }
                else
                {
                    // Timeout is checked only after a failed comparison, so at least one full poll
                    // always runs. With Timeout at 0, a single miss fails.
                    if (totalWaitingTime.TotalMilliseconds >= this.Timeout)
                    {
                        if (_debugLog.IsDebugEnabled)
                        {
                            _debugLog.Debug("Polling Timeout");
                        }

                        // List.ToString() prints the type name rather than the expected states, so
                        // this message does not show the expected values.
                        logger.LogResult($"Polling (for System State: {oPlatformExpectedStates.ToString().ToUpper()}) Timeout!");

                        // After a timeout, SystemPowerState is reset to undefined so later blocks
                        // cannot read a stale state. PollingTime is left unchanged.
                        SystemPowerState = SystemState.STATE_UNDEFINED;

                        logger.LogAction("Retrieve power source, system state and Deep S4/S5 signals.");
                        logger.LogResult(
                            "Platform type: " +
                            this.ConfigMeEntity.SystemBlock.PlatformData.PlatformType.ToString() + 
                            ", System State: " + lastSystemState.ToString().ToUpper() + 
                            ", Power Source: " + lastPowerSource.ToString().ToUpper() +
                            ", DeepS4/S5 signal: " + lastDeepSleepSignalState.ToString().ToUpper() );

                        return false;
                    }
                    else
                    {
                        continue;
                    }
                }
            } // end the while poll 

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Done Polling");
            }

            if (!wasOk)
            {
                logger.LogResult("Polling stopped, SUT is not in the expected state");
                return false;
            }

            string message = string.Format("Done, SUT is in {1}, DeepS4/S5 signal: {2}, powerSource: {3}, polling time {0}.",
                totalWaitingTime, lastSystemState, lastDeepSleepSignalState, lastPowerSource);
            logger.LogResult(message);

            // These outputs are set only on success.
            SystemPowerState = lastSystemState;
            PollingTime = totalWaitingTime;


            return true;
        }

        /// <summary>
        /// Power package according to system power source
        /// </summary>
        public PowerPackage InputPowerPackage { get; set; }

        /// <summary>
        /// System Power State generated by the test block method: Exec
        /// </summary>
        public SystemState SystemPowerState { get; set; }

        /// <summary>
        /// Polling Time taken by the TB until Polling Finished
        /// </summary>
        public TimeSpan PollingTime { get; set; }
        #endregion
    }
    #endregion
}
