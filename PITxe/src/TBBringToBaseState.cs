/*
 * Test block that brings the SUT to S0 with power applied and then polls until S0 is confirmed.
 * All of this shares one Timeout budget, counted in milliseconds from the start of Exec.
 * PrepareBringToBase sets the power source for the platform type. If the provider still reports
 * G3, ACDC is applied and the step fails if G3 persists. A powered system that is not in S0 gets a
 * TBPowerButton press. ExecutePollingS0 then passes the remaining budget to PollingS0. Any
 * exception is written to both logs and gives a false result.
 */
using System;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using log4net;
using PIPower;
using Power;
using PowerDataStructure;
using Utils.ResultsLog;

namespace PITxe
{
    /// <summary>
    /// Moves the SUT to a Base/Known State
    /// </summary>
    [TestBlock(Name = "BringToBaseState", Description = @"Move the SUT Base/Known State", Manual = false)]
    public class TBBringToBaseState : StoppableTB, ITestBlock
    {
        /// <summary>
        /// All delays and intervals below are in milliseconds.
        /// </summary>
        private static readonly ILog DebugLog = LogManager.GetLogger(typeof (TBBringToBaseState));
        private const double DEFAULT_POLLING_INTERVAL = 100;
        private const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000;
        private const int DELAY_AFTER_G3 = 10000;

        /// <summary>
        /// Read once in Exec, before any power button press, and handed to PollingS0 as its
        /// starting state.
        /// </summary>
        private bool isSystemStateS0;
        private PollingS0 pollingS0;

        public TBBringToBaseState()
        {
        }

        public int ApsDelay { get; set; }
        public int S5ToS0Delay { get; set; }
        /// <summary>
        /// Both skip flags are passed unchanged to PollingS0.
        /// </summary>
        public bool SkipLocalAgentChecks { get; set; }
        public bool SkipPingHostOs { get; set; }

        /// <summary>
        /// Milliseconds; it is divided by 1000 when logged as seconds.
        /// </summary>
        [StoppableTimeout]
        public double Timeout { get; set; }

        public double PollingInterval { get; set; }


        /// <summary>
        /// System configuration
        /// </summary>
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        /// <summary>
        /// Returns true only if an abort is pending or S0 polling succeeds. A G3 that persists
        /// after ACDC, or any exception, gives false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                DateTime startTime = DateTime.Now;

                //In case of a manual provider the polling interval is set to a fixed value of 2000 mSec as Polling power button has no significance. 
                if (UpdatePollingIntervalNeeded(ConfigSystemEntity.DeviceBlock.Aps))
                {
                    PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
                }
                
                // Zero is detected by comparing string forms and replaced with 100 ms. A manual
                // provider has already been set to 2000 just above, so this default applies only
                // when a non-manual provider is configured with 0.
                PollingInterval = (PollingInterval.ToString() == (0).ToString()) ? DEFAULT_POLLING_INTERVAL : PollingInterval;
                
                logger.LogActionAndResult(@"Timeout", $@"{Timeout/1000} seconds");
                logger.LogActionAndResult(@"Polling Interval (time to wait before each try)",
                    $@"{PollingInterval/1000} seconds");
                
                // Prepared before the G3 check below, so that check sees the power source just
                // set.
                PrepareBringToBase(logger);

                if (PetsPowerProvider.CurrentProvider.GetPowerSource() == PowerSource.G3 && !AbortPending)
                {
                    logger.LogAction("Performing ACDC (PETS power provider)");
                    PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.ACDC);
                    logger.LogResult("Success");
                    // Waits at most 10 s and less if less budget remains. For example, Timeout
                    // 8000 with 1000 ms elapsed gives a 7000 ms wait.
                    var delayTime = Math.Min(RemainingTimeout(startTime), DELAY_AFTER_G3);
                    Wait(delayTime);

                    logger.LogAction("System State after ACDC");
                    var afterAcState = PetsPowerProvider.CurrentProvider.GetPowerSource();

                    if (afterAcState != PowerSource.G3)
                    {
                        logger.LogResult("Success, power source is " + afterAcState);
                    }
                    else
                    {
                        logger.LogResult("Failed. power source is still G3");
                        return false;
                    }
                }

                isSystemStateS0 = PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S0);

                // The power button is pressed only when the system has power but is not yet in S0.
                // An S0 system goes straight to polling.
                if (PetsPowerProvider.CurrentProvider.GetPowerSource() != PowerSource.G3 && !isSystemStateS0 &&
                    !AbortPending)
                {
                    using (var pb = new TBPowerButton())
                    {
                        pb.Exec(ref logger);
                    }
                }


                // A pending abort short-circuits to true without polling. Otherwise polling gets
                // only the time left in the budget.
                return AbortPending || ExecutePollingS0(RemainingTimeout(startTime), ref logger);
            }
            catch (Exception ex)
            {
                string errorDisplay = string.Format("Test Step Failed [{0}]",
                    ex.Message.Replace('{', '(').Replace('}', ')'));
                // If an action was already opened, the error becomes its result. Otherwise it is
                // logged as a new action and result pair.
                if (logger.WaitingAction)
                {
                    logger.LogResult(errorDisplay);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", errorDisplay);
                }

                if (DebugLog.IsErrorEnabled)
                {
                    DebugLog.ErrorFormat(@"Exception: {0}", ex.Message);
                    DebugLog.ErrorFormat(@"Exception Source: {0}", ex.Source);
                    DebugLog.ErrorFormat(@"Exception StackTrace: {0}", ex.StackTrace);
                    if (ex.InnerException != null)
                    {
                        DebugLog.ErrorFormat(@"Inner Exception: {0}", ex.InnerException.Message);
                        DebugLog.ErrorFormat(@"Inner Exception Source: {0}", ex.InnerException.Source);
                        DebugLog.ErrorFormat(@"Inner Exception StackTrace: {0}", ex.InnerException.StackTrace);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True for manual power providers, per PowerProviderHelper, which switches Exec to the
        /// fixed 2000 ms interval.
        /// </summary>
        private bool UpdatePollingIntervalNeeded(ConfigCore.DataStructure.DevicesData.ApsDevice apsDevice)
        {
            return PowerProviderHelper.IsManualProvider(apsDevice.ProviderType);
        }
        
        /// <summary>
        /// Executing polling
        /// </summary>
        /// <param name="timeout"></param>
        /// <param name="logger"></param>
        /// <returns></returns>
        private bool ExecutePollingS0(int timeout, ref IResultLogger logger)
        {
            logger.LogActionAndResult(@"Polling S0", @"Start");

            // ME checks are always skipped here. Timeout is the remaining budget, not the full
            // Timeout.
            pollingS0 = new PollingS0
            {
                PollingInterval = PollingInterval,
                ConfigSystemEntity = ConfigSystemEntity,
                Timeout = timeout,
                SkipMeChecks = true,
                SkipLocalAgent = SkipLocalAgentChecks,
                SkipPingHostOs = SkipPingHostOs,
                IsSystemStateS0 = isSystemStateS0
            };
            var res = pollingS0.Exec(ref logger);

            logger.LogActionAndResult(@"Polling S0", @"End");
            return res;
        }

        private int RemainingTimeout(DateTime startTime)
        {
            // Remaining budget = Timeout − elapsed; for example, 60000 − 12500 = 47500. It goes
            // negative once the budget is spent. In this checked context, an out-of-range cast or
            // subtraction throws OverflowException, which Exec's catch turns into a failure.
            return checked((int) Timeout - (int) (DateTime.Now - startTime).TotalMilliseconds);
        }

        /// <summary>
        /// Prepare the SUT's System State and Power Source before running Bring to base test step.
        /// </summary>
        /// <param name="logger"></param>
        private void PrepareBringToBase(IResultLogger logger)
        {
            // Captured before any power source change, so the final 10 s wait depends on the state
            // at entry.
            bool startedInG3 = PetsPowerProvider.CurrentProvider.GetSystemState() == SystemState.G3;

            //If the SUT is on impacc/Rvp platform we need to set the power source to AC\DC. 
            if ((ConfigSystemEntity.SystemBlock.PlatformData.PlatformType == PlatformType.VProEx) ||
                (ConfigSystemEntity.SystemBlock.PlatformData.PlatformType == PlatformType.NonVPro) ||
                (ConfigSystemEntity.SystemBlock.PlatformData.PlatformType == PlatformType.Undefined))
            {
                // VProEx, NonVPro and Undefined platforms need ACDC, and every other platform type
                // needs AC. The source is set only when it differs.
                if (PetsPowerProvider.CurrentProvider.GetPowerSource() != PowerSource.ACDC)
                {
                    logger.LogAction("Performing ACDC (PETS power provider)");
                    PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.ACDC);
                    logger.LogResult("Success");
                }
            }
            else if (PetsPowerProvider.CurrentProvider.GetPowerSource() != PowerSource.AC)
            {
                logger.LogAction("Performing AC (PETS power provider)");
                PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.AC);
                logger.LogResult("Success");
            }


            // A fixed 10 s pause after leaving G3. It ignores the Timeout budget because Exec has
            // not passed the start time here.
            if (startedInG3)
            {
                Wait(DELAY_AFTER_G3);
            }
        }
    }
}
