/*
 * Waits for the system to reach S4, or DeepSx when the platform's low-power settings call for it.
 * Exec reads the power source once and picks the target state from it and the configured low-power
 * policy. It then polls the provider until that state is seen, an abort is pending or Timeout
 * milliseconds pass. SystemPowerState ends as the target on success and UNKNOWN otherwise.
 */
using System;
using System.ComponentModel;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Utils.Exceptions;
using log4net;
using Power;
using PowerDataStructure;
using PetsPowerDataStructure;

namespace PIPower
{
    /// <summary>
    /// Polling and waiting system to move to S4
    /// </summary>
    [TestBlock(Name = "PollingS4", Description = "Polling and waiting system to move to S4")]
    public class PollingS4 : StoppableTB, ITestBlock
    {

        //this is the time the user is willing to wait for the system to move into S4
        [StoppableTimeout]
        public double Timeout { get; set; }


        //the polling interval
        public double PollingInterval { get; set; }

        /// <summary>
        /// Holds the SystemBlock whose low-power settings select the target state.
        /// </summary>
        [ConfigMember]
        public SystemEntity ConfigMeEntity { get; set; }

        const double DEFAULT_POLLING_INTERVAL = 250;


        public PollingS4()
        {
        }


        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PollingS4));
        public SystemState SystemPowerState { get; set; }

        //this is the time it actually took to move to S4
        public TimeSpan PollingTime { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            
            logger.LogAction("Get ACDC/DC state (for SUSWell on check) : ");
            // The power source decides below whether DeepSx is expected in place of S4.
            PowerSource powerSource = PetsPowerProvider.CurrentProvider.GetPowerSource();
            logger.LogResult(powerSource.ToString());

            // True when low power is AcDcOn with an AC source policy, whatever the current power
            // source is.
            bool poIsAC_ME_OFF = ConfigMeEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.AcDcOn &&
                                ConfigMeEntity.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.AC;

            // msuState is false, making DeepSx the target, either when on DC with AcDcOn and a DC
            // policy, or when poIsAC_ME_OFF holds. For example, on AC with AcDcOn and a DC policy,
            // neither case holds and S4 is the target.
            bool msuState = !((powerSource == PowerSource.DC &&
                        ConfigMeEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.AcDcOn &&
                        ConfigMeEntity.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.DC)
                        || poIsAC_ME_OFF);
            bool sys4 = false;
            // Only a value printing as "0" is replaced by 250; this step has no manual-provider
            // override.
            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DEFAULT_POLLING_INTERVAL : PollingInterval;

            //Add the initial state of the test step
            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));

            SystemState state = msuState ? SystemState.S4 : SystemState.DeepSx;

            logger.LogAction("Start Polling (for {0})", state.ToString());

            DateTime startTime = DateTime.Now;
            TimeSpan pollingTime = new TimeSpan();

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Start Polling"); }

            // A Timeout of 0 allows one poll; a negative Timeout never expires, so the loop then
            // ends only on success or an abort.
            while (!sys4 && !AbortPending)
            {
                sys4 = PetsPowerProvider.CurrentProvider.IsSystemInState(state);
                pollingTime = DateTime.Now - startTime;
                if (Timeout.ToString() == 0.ToString() || sys4)
                {
                    break;
                }
                else if ((Timeout >= 0) && (pollingTime.TotalMilliseconds >= Timeout))
                {
                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Polling Timeout"); }

                    sys4 = false;
                    logger.LogResult("Polling Timeout!");
                    SystemPowerState = SystemState.UNKNOWN;
                    return sys4;
                }
            }

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done Polling"); }

            // Reached on an abort or after a single failed poll with Timeout 0, and marks the
            // state UNKNOWN.
            if (!sys4)
            {
                logger.LogResult("Polling stopped, SUT is not in {0}", state.ToString());
                SystemPowerState = SystemState.UNKNOWN;
                return false;
            }

            // The placeholders take the arguments in reverse order: {1} is the state and {0} is
            // the elapsed time.
            logger.LogResult("Done, SUT is in {1}. Polling time: {0}", pollingTime.ToString(), state.ToString());

            SystemPowerState = state;

            PollingTime = pollingTime;

            return sys4;
        }

    }
}
