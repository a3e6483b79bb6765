/*
 * Waits for the system to reach S5, or DeepSx when the low-power settings call for it, and can
 * also accept S4. The target is chosen from the power source and ConfigSystemBlock's low-power
 * policy, as in PollingS4. When the platform is set not to distinguish S4 from S5, each poll reads
 * the actual system state and accepts either the target or S4. Otherwise it asks the provider
 * whether the target state holds. Results go to SystemPowerState and PollingTime.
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
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.DevicesData;

namespace PIPower
{
    /// <summary>
    /// Polling and waiting system to move to S5
    /// </summary>
    [TestBlock(Name = "PollingS5", Description = "Polling and waiting system to move to S5")]
    public class PollingS5 : StoppableTB, ITestBlock
    {

        //this is the timeout given by the test user
        [StoppableTimeout]
        public double Timeout { get; set; }

        //the polling interval
        public double PollingInterval { get; set; }

        /// <summary>
        /// Supplies the APS device whose provider type decides whether the manual polling interval
        /// applies.
        /// </summary>
        [ConfigMember]
        public DeviceBlock ConfigDeviceBlock { get; set; }

        /// <summary>
        /// Supplies the low-power settings and the DontDistinguishS4S5 flag read by Exec.
        /// </summary>
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }


        const double DEFAULT_POLLING_INTERVAL = 250;
        private const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000;
        private bool UpdatePollingIntervalNeeded(ApsDevice apsDevice)
        {
            return PowerProviderHelper.IsManualProvider(apsDevice.ProviderType);
        }

        public PollingS5()
        {
            AcceptS4S5SignalSwap = false;
        }


        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PollingS5));

        /// <summary>
        /// When true, S4 also counts as success. Exec sets it true when DontDistinguishS4S5 is
        /// configured and never resets it, so it stays true on this instance for later runs.
        /// </summary>
        public bool AcceptS4S5SignalSwap { get; set; }

        //the system state
        public SystemState SystemPowerState { get; set; }

        //this is the time it actually took to move to S5 according to the hook
        public TimeSpan PollingTime { get; set; }




        public bool Exec(ref IResultLogger logger)
        {
           
            

            // The manual override comes before the zero check, so a manual device keeps 2000 and a
            // zero interval otherwise becomes 250.
            if (UpdatePollingIntervalNeeded(ConfigDeviceBlock.Aps))
            {
                PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
            }

            bool sys5 = false;
            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DEFAULT_POLLING_INTERVAL : PollingInterval;
            SystemState systemState = SystemState.UNKNOWN;

            logger.LogActionAndResult("Get platform signals", "Start checking using (Intel® APS)");

            logger.LogAction("Get ACDC/DC state (for SUSWell on check) : ");
            // The power source drives the choice between S5 and DeepSx below.
            PowerSource powerSource = PetsPowerProvider.CurrentProvider.GetPowerSource();
            logger.LogResult(powerSource.ToString());

            bool poIsAC_ME_OFF = ConfigSystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.AcDcOn &&
                                ConfigSystemBlock.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.AC;


            // msuState is false (target DeepSx) on DC with AcDcOn and a DC policy, or with AcDcOn
            // and an AC policy; otherwise the target is S5.
            bool msuState = !((powerSource == PowerSource.DC &&
                ConfigSystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.AcDcOn &&
                                ConfigSystemBlock.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.DC)
                                || poIsAC_ME_OFF);


            //Add the initial state of the test step
            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)",
                    string.Format("{0} seconds", PollingInterval / Const.SECOND));

            SystemState state = msuState ? SystemState.S5 : SystemState.DeepSx;


            if (ConfigSystemBlock.PlatformData.DontDistinguishS4S5)
            {
                AcceptS4S5SignalSwap = true;

                logger.LogAction("Don't distinguish between S4 and S5 is enabled...Start polling power state");
            }
            else
            {
                logger.LogAction("Start Polling (for {0})", state.ToString());
            }


            DateTime startTime = DateTime.Now;
            TimeSpan pollingTime = new TimeSpan();

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Start Polling"); }
            // Starts as the target so the success log names the target when the swap is off; with
            // the swap on, it holds the last state read.
            systemState = state;
            while (!sys5 && !AbortPending)
            {
                if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Polling"); }
                if (AcceptS4S5SignalSwap)
                {
                    systemState = PetsPowerProvider.CurrentProvider.GetSystemState();

                    // For example, with target DeepSx and the swap on, a reading of DeepSx or S4
                    // passes, while S5 keeps polling.
                    sys5 = (systemState == state) || (systemState == SystemState.S4);

                }
                else
                {
                    sys5 = PetsPowerProvider.CurrentProvider.IsSystemInState(state);
                }
                if (_debugLog.IsDebugEnabled) { _debugLog.DebugFormat("Got {0}", sys5.ToString()); }

                pollingTime = DateTime.Now - startTime;

                // A Timeout of 0 allows one poll; a negative Timeout never expires.
                if (Timeout.ToString() == 0.ToString() || sys5)
                {
                    break;
                }
                else if ((Timeout >= 0) && (pollingTime.TotalMilliseconds >= Timeout))
                {
                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Polling Timeout"); }

                    sys5 = false;
                    logger.LogResult("Polling Timeout!");
                    SystemPowerState = SystemState.UNKNOWN;
                    return sys5;
                }
            }

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done Polling"); }

            if (!sys5)
            {
                logger.LogResult("Polling stopped, SUT is not in {0}", state.ToString());
                SystemPowerState = SystemState.UNKNOWN;
                return false;
            }

            // The log names the observed state, which can be S4 when the swap is accepted.
            logger.LogResult("Done, SUT is in {1}. Polling time: {0}", pollingTime.ToString(), systemState.ToString());

            // Records the target state, even when S4 was the state actually observed.
            SystemPowerState = state;

            PollingTime = pollingTime;

            return sys5;
        }


    }
}
