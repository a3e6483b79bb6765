/*
 * Brings the system under test to a base state: powered in S0, host OS answering ping, the PETS
 * agent reachable and its service running, the ME signal on, and, on Mobile ME platforms, AMT
 * provisioned with link policy, network reachability and ME idle timeout set. Exec loads its
 * timeouts, restores AC or ACDC power, then loops. Each pass, CheckBaseState returns the first
 * unmet requirement as a ReasonOfFailure. The loop answers with a power button press, a G3 power
 * cut and restore, or a host reset. It stops when every check passes, the overall Timeout elapses,
 * a failure that is not retried occurs, or an abort is requested. Results pass between methods
 * through instance fields such as LocalAgentInstalled, CheckAmtConfigured and PerivousXFailure,
 * which the check methods write and CheckBaseState and CheckFailureCause read.
 */
using APSCommon.General;
using Amt;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.PowerPackages;
using Intel.PeTS.TDK;
using Power;
using PowerDataStructure;
using RemoteUtils;
using System;
using System.Management;
using System.Xml.Serialization;
using Utils;

namespace PIPower
{
    [TestBlock(Name = "BringToBaseState", 
        Description = "Bring the SUT to the base state of S0/MeOn, and confirm that the Host OS is available")]
    public class TBBringToBaseState : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Default settle time in milliseconds after power returns from G3. Exec uses it when
        /// DelayAfterG3 is zero, and GoToRecovery reuses DelayAfterG3 as its G3 polling timeout.
        /// </summary>
        private const int DELAY_AFTER_G3 = 10000;
        /// <summary>
        /// Upper bound in milliseconds for polling the AMT provisioning state in SetLinkPolicy. The
        /// caller's timeout can cut it shorter.
        /// </summary>
        private const double AMT_CONFIGURATION_DEFAULT_TIMEOUT = 60000;
        /// <summary>
        /// Pause between polling attempts in both retry loops of SetLinkPolicy. It is passed to
        /// Wait with the same unit as the other delays.
        /// </summary>
        private const int DEFAULT_POLLING_INTERVAL = 250;
        /// <summary>
        /// Pause in milliseconds between applying AC or ACDC after G3 and reading the power source
        /// back in EnsurePowerSourceAfterG3.
        /// </summary>
        private const int DELAY_AFTER_AcDc = 1000;
        /// <summary>
        /// Pause in milliseconds before every power button press after the first one in a run,
        /// because IsPowerButtonPerformed is never cleared.
        /// </summary>
        private const int DELAY_AFTER_PowerButton = 5000;
        /// <summary>
        /// Extra pause in milliseconds at start-up, applied only when an automated provider
        /// reported DeepSx before power was applied.
        /// </summary>
        private const int DELAY_AFTER_AcDc_WithG3 = 3000;
        /// <summary>
        /// Idle timeout in minutes written to the ME when SetMeIdleTimeOutMoreThanOne is set.
        /// Otherwise the value written is 1.
        /// </summary>
        private const int ME_IDLE_TIMEOUT_FOR_POWER_STRESS = 10;
        /// <summary>
        /// Diagnostic log for exceptions. Step results go to the IResultLogger passed into Exec
        /// instead.
        /// </summary>
        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(TBBringToBaseState));

        /// <summary>
        /// Outcomes of CheckBaseState. NoFailure means base state is reached. CheckFailureCause
        /// treats PingToHost, SetLinkPolicy, PollingMEOnByNetwork, MeIdleTimeOutNotSet and
        /// LocalAgentConnectivety as retryable once. It fails MeOff, AMTConfiguration and the agent
        /// install or run cases at once. BaseSystemState and the remaining values fall to its
        /// default branch and let the loop continue.
        /// </summary>
        private enum ReasonOfFailure
        { BaseSystemState, PingToHost, MeOff, PollingMEOnByNetwork, AMTConfiguration, SetLinkPolicy, LocalAgentNotInstalled, LocalAgentNotRunning, LocalAgentConnectivety, ErrorCheckingAgentIsInstalled, MeIdleTimeOutNotSet, NoFailure, None }

        /// <summary>
        /// When true, PollingMEOnByNetwork and SetMeIdleTimeOut return success without contacting
        /// the ME. SetLinkPolicy also skips its provisioning and link policy work.
        /// </summary>
        public bool SkipMeChecks { get; set; }

        /// <summary>
        /// When true, CheckBaseState does not read the ME signal, and the final timeout message in
        /// Exec prints a placeholder instead of the ME state.
        /// </summary>
        public bool SkipMESignalCheck { get; set; }

        /// <summary>
        /// When true, IsLocalAgentActive reports success without contacting the agent.
        /// CheckBaseState also does not call SetLinkPolicy on Mobile platforms.
        /// </summary>
        public bool SkipLocalAgentChecks { get; set; }

        /// <summary>
        /// When true, IsPingHostReply reports success without pinging. Link policy setup is skipped
        /// as well, both in CheckBaseState and inside SetLinkPolicy.
        /// </summary>
        public bool SkipPingHostOs { get; set; }

        /// <summary>
        /// Settle time in milliseconds after leaving G3, capped by the remaining overall timeout.
        /// It doubles as the timeout of the G3 polling in GoToRecovery.
        /// </summary>
        public double DelayAfterG3 { get; set; }

        /// <summary>
        /// Set when every attempt in IsLocalAgentServiceInstalled threw. It is cleared only by a
        /// later successful existence check. While set, CheckBaseState returns
        /// ErrorCheckingAgentIsInstalled before looking at any other agent flag.
        /// </summary>
        bool ErrorOnCheckingLocalAgentIsInstalled = false;

        /// <summary>
        /// Chooses between a 1 minute and a ME_IDLE_TIMEOUT_FOR_POWER_STRESS minute idle timeout in
        /// SetMeIdleTimeOut.
        /// </summary>
        public bool SetMeIdleTimeOutMoreThanOne { get; set; }

        /// <summary>
        /// Results of the latest steps of CheckBaseState, kept as fields. SetLinkPolicy writes the
        /// last three as side outputs, and CheckBaseState reads them to tell a missing provisioning
        /// from an LMS or query failure.
        /// </summary>
        private bool PingToHost = false;
        private bool LocalAgentAvailable = false;
        private bool CurrentMeState = false;
        private bool CheckMeOnByNetwork = false;
        private bool CheckMeIdleTimeOut = false;
        private bool CheckSetLinkPolicy = false;
        private bool CheckAmtConfigured = false;
        private bool CheckLMSUp = false;
        private bool FailedGettingInfo = false;
        /// <summary>
        /// Result of the latest CheckBaseState call in Exec. It is fed to CheckFailureCause to
        /// choose recovery or failure.
        /// </summary>
        ReasonOfFailure BringToBaseFailure;


        /// <summary>
        /// Last failure kind for which a recovery was started. A second occurrence of that same
        /// kind makes CheckFailureCause give up. A different retryable failure in between replaces
        /// it, so alternating failures keep being retried until the overall timeout.
        /// </summary>
        private ReasonOfFailure PerivousXFailure = ReasonOfFailure.None;

        /// <summary>
        /// Service name that CheckLMSService queries and starts through RemoteServiceManager on the
        /// ME entity.
        /// </summary>
        readonly string LMSserviceName = "LMS";

        /// <summary>
        /// System state read at the start of the latest CheckBaseState. Exec branches on it after a
        /// failure, and CheckTime prints it on timeout.
        /// </summary>
        private SystemState CurrentSystemState;
        /// <summary>
        /// Last known power source. It is refreshed from the provider in Exec and
        /// EnsurePowerSourceAfterG3. SetPowerSourceAfterG3 sets it to AC or ACDC, and GoToRecovery
        /// sets it to G3 after a successful power cut.
        /// </summary>
        private PowerSource CurrentPowerSource;

        /// <summary>
        /// Agent diagnosis flags read by CheckBaseState when the agent is unavailable. Both start
        /// true, CheckConnectivity sets both true again on success, and the ping-failure branches
        /// also set them true. A failed ping therefore surfaces as LocalAgentConnectivety rather
        /// than as not installed or not running.
        /// </summary>
        bool LocalAgentInstalled = true;
        bool ServiceRunning = true;
        /// <summary>
        /// Windows service name checked, queried and started on the host by
        /// IsLocalAgentServiceInstalled and CheckLocalAgentAndFix.
        /// </summary>
        private readonly string serviceName = "PETSLocalAgent";

        /// <summary>
        /// Selects the host's wireless address instead of its default address for every ping and
        /// agent connection, and for the ME network polling.
        /// </summary>
        public bool UseWirelessAddress { get; set; }

        /// <summary>
        /// Overall time budget in milliseconds for Exec. It hides the base class member of the same
        /// name. It is overwritten from the general parameters at the start of Exec, and
        /// RemainingTimeout and CheckTime measure against it.
        /// </summary>
        [StoppableTimeout]
        public new double Timeout { get; set; }

        /// <summary>
        /// Ping budget in milliseconds. IsPingHostReply stops at the smaller of this and the
        /// timeout passed in by Exec.
        /// </summary>
        [StoppableTimeout]
        public double BringToBasePingTimeOut { get; set; }

        /// <summary>
        /// Budget in milliseconds for TBPollingMeOnByNetwork and for the link policy retry loop in
        /// SetLinkPolicy.
        /// </summary>
        [StoppableTimeout]
        public double PollingMeByNetworkTimeOut { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember]
        public GenericEntity ConfigEntity { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// Power button bookkeeping. The flag adds DELAY_AFTER_PowerButton before every later
        /// press. The counter counts presses since the last successful G3 recovery, and only
        /// GoToRecovery resets it to zero.
        /// </summary>
        bool IsPowerButtonPerformed = false;
        int PerformPowerButtonCounter = 0;

        /// <summary>
        /// Returns true only when CheckBaseState reported NoFailure before the overall timeout and
        /// no abort was pending. A G3 recovery started by CheckFailureCause or
        /// CheckAndPerformPowerButton sets CurrentPowerSource to G3. Depending on where it ran, the
        /// G3 branch of the same pass or of the next pass then waits, restores power and verifies
        /// it.
        /// </summary>
        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            // This parameter would be set to true at the end of block (if end properly) if fails, it will always remain false
            bool breakOutSide = false;

            // startDateTime feeds CheckTime and the end-of-pass timeout check, and startTime feeds
            // RemainingTimeout. Both mark the same moment, so every wait is capped by what remains
            // of Timeout.
            DateTime startDateTime = DateTime.Now;
            TimeSpan diffTime = DateTime.Now - startDateTime;
            DateTime startTime = DateTime.Now;

            Utils.ResultsLog.IResultLogger basicLogger = new Utils.ResultsLog.RecordsLogger();
            // Loads Timeout, BringToBasePingTimeOut and PollingMeByNetworkTimeOut from the general
            // parameters. This overwrites any values set on the properties before Exec.
            SetBringToBaseGeneralParameters();

            Timeout = ParameterInfo.GetGeneralParameterTime(Timeout);
            BringToBasePingTimeOut = ParameterInfo.GetGeneralParameterTime(BringToBasePingTimeOut);
            PollingMeByNetworkTimeOut = ParameterInfo.GetGeneralParameterTime(PollingMeByNetworkTimeOut);

            // A zero DelayAfterG3 means no value was configured and falls back to 10000 ms. Any
            // other value is kept as set.
            DelayAfterG3 = DelayAfterG3.ToString() == 0.ToString() ? DELAY_AFTER_G3 : DelayAfterG3;
            // Power is applied once before the loop, so a system left in G3 by an earlier test
            // block starts on AC or ACDC.
            PrepareBringToBase(logger, startTime);

            while (!AbortPending)
            {
                if (!CheckTime(ref logger, startDateTime, diffTime))
                    break;

                // The ping part of the check gets the smaller of the remaining time and the ping
                // budget. For example, with Timeout 600000 ms, 590000 ms elapsed and a 60000 ms
                // ping budget, it may ping for 10000 ms.
                BringToBaseFailure = CheckBaseState(logger, Math.Min(RemainingTimeout(startTime), (int)BringToBasePingTimeOut));
                if (BringToBaseFailure == ReasonOfFailure.NoFailure)
                {
                    // In Base State!
                    logger.LogActionAndResult("Bringing to base", "Done, meet all requirements");
                    breakOutSide = true;
                    break;
                }

                // The power source is read fresh here because CheckBaseState does not read it, and
                // the branches below depend on whether the system is in G3.
                CurrentPowerSource = PetsPowerProvider.CurrentProvider.GetPowerSource();
                if (CurrentPowerSource != PowerSource.G3 && !AbortPending)
                {
                    if (CurrentSystemState == SystemState.S0)
                    {
                        // Reached when the system is in S0 but a later requirement failed.
                        // CheckFailureCause either starts a recovery and lets the loop continue,
                        // or returns false to end the run as failed.
                        if (!CheckFailureCause(ref logger, BringToBaseFailure) && !AbortPending)
                        {
                            breakOutSide = false;
                            break;
                        }
                    }
                    else if (CurrentSystemState == SystemState.DeepSx)
                    {
                        // In DeepSx, a power button press is only attempted when the provider can
                        // report the deep sleep signal. Otherwise the run fails immediately.
                        if (IsDeepSxSSupported(ref logger) && !AbortPending)
                        {
                            logger.LogActionAndResult("Performing a Power Button to move to S0",
                                "Performing a Power Button to move to S0");
                            logger = CheckAndPerformPowerButton(logger, startTime);
                        }
                        else
                        {
                            logger.LogActionAndResult("Failed to move the System to S0", "The System is Corrupted");
                            breakOutSide = false;
                            break;
                        }
                    }
                    else
                        logger = CheckAndPerformPowerButton(logger, startTime);
                }

                // Entered when the provider reports G3, or when a recovery in this pass has just
                // cut power. The system must then be re-powered before the next check.
                if (CurrentPowerSource == PowerSource.G3 && !AbortPending)
                {
                    if (!CheckTime(ref logger, startDateTime, diffTime))
                        break;

                    logger.LogAction("Performing Delay after G3 for {0} seconds, needed to ensure SUT stability after G3", DelayAfterG3 / Const.SECOND);
                    // The settle wait is capped by the remaining overall time. For example, with
                    // 4500 ms left and DelayAfterG3 10000 ms, it waits 4500 ms.
                    int delayTime = Math.Min(RemainingTimeout(startTime), (int)DelayAfterG3);
                    Wait(delayTime, false);
                    logger.LogResult("Delay after G3 Done");

                    SetPowerSourceAfterG3(ref logger);

                    if (!CheckTime(ref logger, startDateTime, diffTime))
                        break;

                    delayTime = Math.Min(RemainingTimeout(startTime), DELAY_AFTER_AcDc);
                    Wait(delayTime, false);

                    // If the provider still reports G3 after power was applied, retrying cannot
                    // help, so the run fails here rather than looping until timeout.
                    bool paramIsValid = EnsurePowerSourceAfterG3(ref logger);
                    if (!paramIsValid)
                    {
                        breakOutSide = false;
                        break;
                    }
                }

                // After re-powering or a press, a system that is powered but not yet in S0 gets
                // another press before the recheck, so it has a chance to boot.
                if (CurrentPowerSource != PowerSource.G3 && !PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S0) && !AbortPending)
                    logger = CheckAndPerformPowerButton(logger, startTime);

                if (!CheckTime(ref logger, startDateTime, diffTime))
                    break;

                // Check Final Status of the system
                BringToBaseFailure = CheckBaseState(logger, Math.Min(RemainingTimeout(startTime), (int)BringToBasePingTimeOut));
                if (BringToBaseFailure == ReasonOfFailure.NoFailure && !AbortPending)
                {
                    // In Base State!
                    logger.LogActionAndResult("Bringing to base", "Done, meet all requirements");
                    breakOutSide = true;
                    break;
                }
                else
                {
                    if (!CheckFailureCause(ref logger, BringToBaseFailure) && !AbortPending)
                    {
                        breakOutSide = false;
                        break;
                    }
                }

                // An end-of-pass timeout check that logs the live system state, ME state and power
                // source before failing.
                diffTime = DateTime.Now - startDateTime;
                if (diffTime.TotalMilliseconds >= Timeout)
                {
                    string meState = String.Empty;
                    if (SkipMESignalCheck)
                        meState = "No ME Signal";
                    else
                        meState = PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper();

                    logger.LogActionAndResult("Timeout.", String.Format("System State: {0}, ME State: {1}, Power Source: {2}", PetsPowerProvider.CurrentProvider.GetSystemState().ToString().ToUpper(), meState, CurrentPowerSource.ToString().ToUpper()));
                    breakOutSide = false;
                    break;
                }
            }
            
            // Firmware status is logged only after success. Both operands are plain bools, so the
            // non-short-circuit & gives the same result as &&.
            if (!AbortPending & breakOutSide)
            {
                FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false, SystemState.S0);
            }

            return breakOutSide;
        }

        /// <summary>
        /// Presses the power button, or after more than three presses since the last recovery cuts
        /// power to G3 instead. For example, presses run at counter values 0 through 3. The next
        /// call sees 4 and recovers, and a successful recovery sets the counter back to 0. The
        /// logger is returned so callers can keep assigning it.
        /// </summary>
        private Utils.ResultsLog.IResultLogger CheckAndPerformPowerButton(Utils.ResultsLog.IResultLogger logger, DateTime startDateTime)
        {
            // Due to RSDC server issue Performing a power button in the PP state will cause the system to shutdown
            // to avoid such undesired results. Setting missing power to bring the SUT back to normal
            if (PerformPowerButtonCounter > 3)
            {
                // The recovery result is not returned to the caller. On success CurrentPowerSource
                // becomes G3, and Exec's G3 handling re-powers the system.
                GoToRecovery(ref logger, requirmentPass: true);
            }
            else
            {
                if (IsPowerButtonPerformed)
                {
                    // Gives the previous press time to take effect before pressing again, capped
                    // by the remaining overall time.
                    int delayTime = Math.Min(RemainingTimeout(startDateTime), DELAY_AFTER_PowerButton);
                    Wait(delayTime, false);
                }
                PerformPowerButtonSxState(ref logger);
            }

            return logger;
        }

        /// <summary>
        /// Runs the TBPowerButton test block with the shared logger and records that a press
        /// happened. The counter and flag are updated even if the block's result is false, because
        /// that result is not checked.
        /// </summary>
        private void PerformPowerButtonSxState(ref Utils.ResultsLog.IResultLogger logger)
        {
            using (var powerButton = new TBPowerButton())
            {
                powerButton.Exec(ref logger);
                IsPowerButtonPerformed = true;
                PerformPowerButtonCounter++;
            }
        }

        /// <summary>
        /// Verifies that power really came back after SetPowerSourceAfterG3 by re-reading the
        /// source from the provider. It returns false while the source is still G3, and also when
        /// an abort is pending.
        /// </summary>
        private bool EnsurePowerSourceAfterG3(ref Utils.ResultsLog.IResultLogger logger)
        {
            // Server platforms are powered through ACDC and all others through AC. This matches
            // the choice made in SetPowerSourceAfterG3.
            if (ConfigSystemBlock.PlatformData.PlatformType == PlatformType.Server)
                logger.LogAction("Power source after ACDC");
            else
                logger.LogAction("Power source after AC");

            CurrentPowerSource = PetsPowerProvider.CurrentProvider.GetPowerSource();
            if (CurrentPowerSource != PowerSource.G3 && !AbortPending)
            {
                logger.LogResult("Success, power source is " + CurrentPowerSource.ToString());
                return true;
            }
            else
            {
                logger.LogResult("Failed. power source is still G3");
                return false;
            }
        }

        /// <summary>
        /// Applies AC or ACDC by platform type and updates CurrentPowerSource without reading it
        /// back. EnsurePowerSourceAfterG3 does that verification.
        /// </summary>
        private void SetPowerSourceAfterG3(ref Utils.ResultsLog.IResultLogger logger)
        {
            if (ConfigSystemBlock.PlatformData.PlatformType == PlatformType.Server)
            {
                logger.LogAction("Performing ACDC (PETS power provider)");
                PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.ACDC);
                logger.LogResult("Success");
                CurrentPowerSource = PowerSource.ACDC;
            }
            else
            {
                logger.LogAction("Performing AC (PETS power provider)");
                PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.AC);
                logger.LogResult("Success");
                CurrentPowerSource = PowerSource.AC;
            }
        }

        /// <summary>
        /// Logs the overall timeout, applies AC or ACDC, and waits DELAY_AFTER_AcDc_WithG3 when the
        /// system was in DeepSx. The DeepSx state is read before power is applied, and only for
        /// automated providers, because the power change can alter it.
        /// </summary>
        private void PrepareBringToBase(Utils.ResultsLog.IResultLogger logger, DateTime startDateTime)
        {
            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", (Timeout / Const.SECOND)));
            bool Condition4S5 = false;

            if (PowerProviderHelper.IsAutomatedProvider(ConfigSystemEntity.DeviceBlock.Aps.ProviderType))
                Condition4S5 = (PetsPowerProvider.CurrentProvider.GetSystemState() == SystemState.DeepSx);

            SetPowerSourceAfterG3(ref logger);

            if (Condition4S5)
            {
                int delayTime = Math.Min(RemainingTimeout(startDateTime), DELAY_AFTER_AcDc_WithG3);
                Wait(delayTime, false);
            }
        }

        /// <summary>
        /// Reads the three BringToBaseState timeouts from the general parameters. Tablet platforms
        /// use the S0ix value set and all other platforms use the BaseTest value set.
        /// UnitConversion.DoubleParse turns the stored text into numbers.
        /// </summary>
        private void SetBringToBaseGeneralParameters()
        {
            GeneralParameterValueTypes valueType = GeneralParameterValueTypes.BaseTest;
            if (ConfigMeEntity.SystemBlock.PlatformData.PlatformType == PlatformType.Tablet)
                valueType = GeneralParameterValueTypes.S0ix;

            Timeout = UnitConversion.DoubleParse(GeneralParameters.Instance.GetValuesBySectionAndName(valueType, "BringToBaseState", "OverAllTimeOut"));
            BringToBasePingTimeOut = UnitConversion.DoubleParse(GeneralParameters.Instance.GetValuesBySectionAndName(valueType, "BringToBaseState", "PingingTimeOut"));
            PollingMeByNetworkTimeOut = UnitConversion.DoubleParse(GeneralParameters.Instance.GetValuesBySectionAndName(valueType, "BringToBaseState", "MeOnByNetworkTimeOut"));
        }

        /// <summary>
        /// Returns false and logs the system state, ME state and power source once Timeout
        /// milliseconds have passed since startTime. The elapsed time is recomputed from startTime
        /// on each call.
        /// </summary>
        private bool CheckTime(ref Utils.ResultsLog.IResultLogger logger, DateTime startTime, TimeSpan diff)
        {
            // Check if Pass time out
            string meState = String.Empty;
            if (!SkipMESignalCheck)
                meState = PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper();

            diff = DateTime.Now - startTime;
            if (diff.TotalMilliseconds >= Timeout)
            {
                logger.LogActionAndResult("Timeout.", String.Format("System State: {0}, ME State: {1}, Power Source: {2}", CurrentSystemState.ToString().ToUpper(),
                    PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper(), CurrentPowerSource.ToString().ToUpper()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decides whether a failed base check is worth a recovery. A retryable failure starts a
        /// recovery the first time and is recorded in PerivousXFailure. If that same failure
        /// follows, it is reported and false ends the run. For example, PingToHost, then
        /// SetLinkPolicy, then PingToHost recovers three times, while PingToHost followed by
        /// PingToHost fails. Failures that recovery cannot fix return false at once.
        /// </summary>
        private bool CheckFailureCause(ref Utils.ResultsLog.IResultLogger logger, ReasonOfFailure bringToBaseFailure)
        {
            bool requirmentPass = true;
            switch (bringToBaseFailure)
            {
                case ReasonOfFailure.PingToHost:
                    if (PerivousXFailure == ReasonOfFailure.PingToHost)
                    {
                        logger.LogActionAndResult("Checking BringToBase", "BringToBase Failed. There is no response to ping from host");
                        requirmentPass = false;
                    }
                    else
                    {
                        // GoToRecovery's result is not used, so requirmentPass stays true here
                        // even if the system did not reach G3.
                        GoToRecovery(ref logger, requirmentPass);
                        PerivousXFailure = ReasonOfFailure.PingToHost;
                    }
                    break;
                case ReasonOfFailure.MeOff:
                    logger.LogActionAndResult("Failed to bring to base", "ME signal is off ");
                    requirmentPass = false;
                    break;
                case ReasonOfFailure.AMTConfiguration:
                    logger.LogActionAndResult("Failed to bring to base", "AMT is not configured ");
                    requirmentPass = false;
                    break;
                case ReasonOfFailure.SetLinkPolicy:
                    if (PerivousXFailure == ReasonOfFailure.SetLinkPolicy)
                    {
                        logger.LogActionAndResult("Failed to bring to base", "Cant set to link policy 2");
                        requirmentPass = false;
                    }
                    else
                    {
                        GoToRecovery(ref logger, requirmentPass);
                        PerivousXFailure = ReasonOfFailure.SetLinkPolicy; ;
                    }
                    break;
                case ReasonOfFailure.PollingMEOnByNetwork:
                    if (PerivousXFailure == ReasonOfFailure.PollingMEOnByNetwork)
                    {
                        logger.LogActionAndResult("Failed to bring to base", "Invalid ME Credentials or AMT not Configured");
                        requirmentPass = false;
                    }
                    else
                    {
                        GoToRecovery(ref logger, requirmentPass);
                        PerivousXFailure = ReasonOfFailure.PollingMEOnByNetwork;
                    }
                    break;
                case ReasonOfFailure.MeIdleTimeOutNotSet:
                    if (PerivousXFailure == ReasonOfFailure.MeIdleTimeOutNotSet)
                    {
                        logger.LogActionAndResult("Failed to bring to base", "Failed to set ME idle timeout");
                        requirmentPass = false;
                    }
                    else
                    {
                        GoToRecovery(ref logger, requirmentPass);
                        PerivousXFailure = ReasonOfFailure.MeIdleTimeOutNotSet;
                    }
                    break;
                case ReasonOfFailure.ErrorCheckingAgentIsInstalled:
                    logger.LogActionAndResult("Failed to bring to base", "Error in checking if PETS Agent is installed");
                    requirmentPass = false;
                    break;
                case ReasonOfFailure.LocalAgentNotInstalled:
                    logger.LogActionAndResult("Failed to bring to base", "PETS Agent is not installed");
                    requirmentPass = false;
                    break;
                case ReasonOfFailure.LocalAgentNotRunning:
                    logger.LogActionAndResult("Failed to bring to base", "PETS Agent refuse to run");
                    requirmentPass = false;
                    break;
                case ReasonOfFailure.LocalAgentConnectivety:
                    if (PerivousXFailure == ReasonOfFailure.LocalAgentConnectivety)
                    {
                        logger.LogActionAndResult("Failed to bring to base", "No Connectivity to PETS Agent");
                        requirmentPass = false;
                    }
                    else
                    {
                        // Agent connectivity loss is recovered with a host reset rather than a
                        // power cut, since the system is already in S0 with the host answering
                        // ping.
                        GoToLocalAgentConnectivetyRecovery(ref logger);
                        PerivousXFailure = ReasonOfFailure.LocalAgentConnectivety;
                    }
                    break;
                default: break;
            }
            return requirmentPass;
        }

        /// <summary>
        /// Runs the TBResetButton test block to restart the host. Its result is not checked, and
        /// the next base check decides whether it helped.
        /// </summary>
        private static void GoToLocalAgentConnectivetyRecovery(ref Utils.ResultsLog.IResultLogger logger)
        {
            // There is no Connectivity with Host
            logger.LogActionAndResult("Recovery", "Reset Host");
            new TBResetButton().Exec(ref logger);
        }

        /// <summary>
        /// Cuts power to G3 and polls until the system reports G3, allowing DelayAfterG3
        /// milliseconds. On success it marks CurrentPowerSource as G3 so Exec re-powers the system,
        /// and resets the power button counter. It returns false when polling fails and otherwise
        /// returns the value passed in.
        /// </summary>
        private bool GoToRecovery(ref Utils.ResultsLog.IResultLogger logger, bool requirmentPass)
        {
            // Setting Missing Power
            bool resultPolling = false;

            logger.LogAction("Recovery. Setting Power Source G3");
            PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.G3);
            logger.LogResult("Success");

            using (PollingG3 pollingG3 = new PollingG3())
            {
                // PollingG3 receives the ME entity through its ConfigSystemEntity property.
                pollingG3.ConfigSystemEntity = ConfigMeEntity;
                pollingG3.Timeout = DelayAfterG3;
                resultPolling = pollingG3.Exec(ref logger);
            }

            logger.LogAction("Polling G3");
            if (!resultPolling)
            {
                logger.LogResult("Failed to move the System to G3. polling timeout: " + (DelayAfterG3 / Const.SECOND).ToString());
                requirmentPass = false;
                return requirmentPass;
            }

            CurrentPowerSource = PowerSource.G3;
            logger.LogResult("Succeeded");

            PerformPowerButtonCounter = 0;
            return requirmentPass;
        }

        /// <summary>
        /// Runs the base-state requirements in a fixed order and returns the first that fails:
        /// system state, host ping, PETS agent, ME signal, and then, only for Mobile ME platforms,
        /// link policy, ME reachability by network and ME idle timeout. The order matters because
        /// later checks need the host or ME to be up. The timeout argument only bounds the host
        /// ping and the provisioning poll inside SetLinkPolicy.
        /// </summary>
        private ReasonOfFailure CheckBaseState(Utils.ResultsLog.IResultLogger logger, int timeout)
        {
            CurrentSystemState = GetSystemState(ref logger);
            if (CurrentSystemState != SystemState.S0)
                return ReasonOfFailure.BaseSystemState;

            PingToHost = IsPingHostReply(ref logger, timeout);
            if (!PingToHost)
                return ReasonOfFailure.PingToHost;

            LocalAgentAvailable = IsLocalAgentActive(ref logger);
            // The diagnosis flags are set as side effects of IsLocalAgentActive. An error while
            // checking installation takes precedence, then not installed, then not running.
            // Anything else is treated as a connectivity problem.
            if (ErrorOnCheckingLocalAgentIsInstalled)
                return ReasonOfFailure.ErrorCheckingAgentIsInstalled;
            else if (!LocalAgentAvailable)
            {
                if (!LocalAgentInstalled)
                    return ReasonOfFailure.LocalAgentNotInstalled;
                if (!ServiceRunning)
                    return ReasonOfFailure.LocalAgentNotRunning;
                else
                    return ReasonOfFailure.LocalAgentConnectivety;
            }

            if (!SkipMESignalCheck)
            {
                CurrentMeState = IsMeOn(ref logger);
                if (!CurrentMeState)
                    return ReasonOfFailure.MeOff;
            }

            if (ConfigMeEntity.MeBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.Mobile && !AbortPending)
            {
                // polling about ME state and checking various action such as set to link policy 2 - only mobile.
                if (!SkipLocalAgentChecks && !SkipPingHostOs)
                {
                    // A false result is only a failure when provisioning was not confirmed, LMS
                    // was not up, or the provisioning query failed. If SetLinkPolicy failed with
                    // all three flags favourable, for example when its link policy retry loop
                    // timed out, checking continues to PollingMEOnByNetwork.
                    CheckSetLinkPolicy = SetLinkPolicy(ref logger, timeout);
                    if (!CheckSetLinkPolicy)
                    {
                        if (!CheckAmtConfigured)
                            return ReasonOfFailure.AMTConfiguration;
                        else if (!CheckLMSUp || FailedGettingInfo)
                            return ReasonOfFailure.SetLinkPolicy;
                    }
                }

                CheckMeOnByNetwork = PollingMEOnByNetwork(ref logger);
                if (!CheckMeOnByNetwork)
                    return ReasonOfFailure.PollingMEOnByNetwork;

                CheckMeIdleTimeOut = SetMeIdleTimeOut(logger);
                if (!CheckMeIdleTimeOut)
                    return ReasonOfFailure.MeIdleTimeOutNotSet;
            }

            return ReasonOfFailure.NoFailure;
        }

        /// <summary>
        /// Treats any exception from GetDeepSleepState as "not supported". The state value itself
        /// is discarded; only whether the call succeeds matters.
        /// </summary>
        private bool IsDeepSxSSupported(ref Utils.ResultsLog.IResultLogger logger)
        {
            logger.LogAction("Check whether the current power provider supports retrieving the Deep Sleep Signal");
            try
            {
                PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                logger.LogResult("Operation supported");
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                logger.LogResult("The operation is not supported and therefore the Deep Sleep Signal will not be verified");
                return false;
            }
        }

        /// <summary>
        ///  Return remaining timeout. 
        /// </summary>
        private int RemainingTimeout(DateTime startTime)
        {
            // Clamps at zero so waits never get a negative length. For example, Timeout 600000 and
            // 12000 ms elapsed gives 588000.
            return Math.Max(0, (int)Timeout - (int)(DateTime.Now - startTime).TotalMilliseconds);
        }

        /// <summary>
        /// Reads the current system state from the power provider and logs it.
        /// </summary>
        private static SystemState GetSystemState(ref Utils.ResultsLog.IResultLogger logger)
        {
            SystemState state = PetsPowerProvider.CurrentProvider.GetSystemState();

            logger.LogActionAndResult("System Initial State", state.ToString());

            return state;
        }

        /// <summary>
        /// Runs TBPollingMeOnByNetwork against the S0 power package with the configured ME entity,
        /// system block, address choice and PollingMeByNetworkTimeOut. It reports success without
        /// polling when SkipMeChecks is set.
        /// </summary>
        private bool PollingMEOnByNetwork(ref Utils.ResultsLog.IResultLogger logger)
        {
            bool resultPolling;

            if (!SkipMeChecks)
            {
                logger.LogActionAndResult("Polling ME on by network", "Start");
                using (TBPollingMeOnByNetwork tbPollingMeOnByNetwork = new TBPollingMeOnByNetwork())
                {
                    tbPollingMeOnByNetwork.ConfigMeEntity = ConfigMeEntity;
                    tbPollingMeOnByNetwork.ConfigSystemBlock = ConfigSystemBlock;
                    tbPollingMeOnByNetwork.Timeout = PollingMeByNetworkTimeOut;
                    tbPollingMeOnByNetwork.UseWirelessAddress = UseWirelessAddress;
                    tbPollingMeOnByNetwork.CurrentPowerPackage = PetsPowerDataStructure.PowerPackage.Power_Package_S0;
                    resultPolling = tbPollingMeOnByNetwork.Exec(ref logger);
                }
            }
            else
                return true;

            return resultPolling;
        }

        /// <summary>
        /// Makes the ME idle timeout equal 1 minute, or ME_IDLE_TIMEOUT_FOR_POWER_STRESS minutes.
        /// It keeps the current power package and writes only when the value differs. Any failure
        /// while connecting, reading or writing returns false, which CheckBaseState reports as
        /// MeIdleTimeOutNotSet.
        /// </summary>
        private bool SetMeIdleTimeOut(Utils.ResultsLog.IResultLogger logger)
        {
            if (!SkipMeChecks)
            {
                // set Me Idle Timeout regardless of Power Stress
                uint meIdleTimeOut = 1;
                if (SetMeIdleTimeOutMoreThanOne)
                    meIdleTimeOut = ME_IDLE_TIMEOUT_FOR_POWER_STRESS;
                try
                {
                    logger.LogAction($"Setting ME Idle Timeout to {meIdleTimeOut} min.");
                    using (IAMTInstance inst = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                    {
                        LegacyPowerPackageDetails currentPackage = inst.PowerPackages.GetPowerPackage();
                        uint currentIdleTimeOut = currentPackage.InactivityTimeout;
                        SupportedGetPowerPackages powerPackage = currentPackage.PowerPackage;
                        if (currentIdleTimeOut == meIdleTimeOut)
                        {
                            logger.LogResult($"Already set to {meIdleTimeOut} min.");
                        }
                        else
                        {
                            // set to idle timeout = meIdleTimeOut/Min within current power package
                            PowerPackageDetails ppackage = new PowerPackageDetails()
                            {
                                InactivityTimeout = meIdleTimeOut,
                                PowerPackage = (SupportedSetPowerPackage)(Enum.Parse(typeof(SupportedSetPowerPackage), powerPackage.ToString()))
                            };
                            inst.PowerPackages.SetPowerPackage(ppackage);
                            logger.LogResult("Done");
                        }
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                    logger.LogResult("Failed {0}", ex);
                    return false;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// Confirms AMT provisioning through the host agent and, when a wireless ME network is
        /// configured, sets link policy 2 through the remote SUT helper. Besides its result it sets
        /// CheckAmtConfigured, FailedGettingInfo and CheckLMSUp, which CheckBaseState uses to pick
        /// the failure reason. When either skip flag is set, it sets all three flags to success and
        /// returns true.
        /// </summary>
        private bool SetLinkPolicy(ref Utils.ResultsLog.IResultLogger logger, int timeout)
        {
            if (!SkipMeChecks && !SkipPingHostOs)
            {
                DateTime startTime = DateTime.Now;
                TimeSpan diffTime = DateTime.Now - startTime;

                Utils.MeInfo.ProvisioningState provisioningState = Utils.MeInfo.ProvisioningState.Unknown;
                logger.LogActionAndResult("TimeOut for checking provisioning state",
                    string.Format("{0} seconds", AMT_CONFIGURATION_DEFAULT_TIMEOUT / Const.SECOND));

                lanmeNia.AMTHIMessages.GET_CONFIGURATION_INFO_RESPONSE res;
                // Polls every DEFAULT_POLLING_INTERVAL until a query returns SUCCESS. It gives up
                // at the smaller of 60000 ms and the caller's timeout. For example, with a timeout
                // of 20000 ms it stops after about 20 seconds and sets FailedGettingInfo.
                while (!AbortPending)
                {
                    try
                    {
                        Wait(DEFAULT_POLLING_INTERVAL, false);

                        PETSServicesClient hostPETSService = new PETSServicesClient(ConfigEntity);
                        // The response is preset to INTERNAL_ERROR so a thrown or missing reply
                        // counts as not successful and the loop keeps polling.
                        res = new lanmeNia.AMTHIMessages.GET_CONFIGURATION_INFO_RESPONSE
                        {
                            Status = lanmeNia.AMTHIMessages.AMT_STATUS.INTERNAL_ERROR
                        };
                        try
                        {
                            hostPETSService.Using<Utils.MeInfo.IMeInfo>(proxy =>
                            {
                                res = proxy.GetConfigurationInfo();
                            });
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex);
                            _logger.ErrorFormat("Retry to GetConfigurationInfo by HECI command fail {0}", ex.Message);
                        }
                        if (res.Status == lanmeNia.AMTHIMessages.AMT_STATUS.SUCCESS)
                        {
                            provisioningState = (Utils.MeInfo.ProvisioningState)res.ProvisioningState;
                            break;
                        }

                    }
                    catch (Exception exp)
                    {
                        _logger.Error("GetConfigurationInfo by HECI command fail", exp);
                    }

                    diffTime = DateTime.Now - startTime;
                    if (diffTime.TotalMilliseconds >= AMT_CONFIGURATION_DEFAULT_TIMEOUT)
                    {
                        logger.LogActionAndResult("TimeOut-Done checking provisioning state",
                            "Failed getting provisioning state");
                        FailedGettingInfo = true;
                        return false;
                    }
                    else if (diffTime.TotalMilliseconds >= timeout)
                    {
                        logger.LogActionAndResult("TimeOut-Done checking provisioning state", "Failed getting provisioning state");
                        FailedGettingInfo = true;
                        return false;
                    }
                }

                // Anything other than Completed, including Unknown left after an abort, counts as
                // not provisioned. CheckBaseState reports that as AMTConfiguration, which fails
                // the run without recovery.
                if (provisioningState != Utils.MeInfo.ProvisioningState.Completed)
                {
                    logger.LogActionAndResult("Checking SUT Provisioning state", "SUT is not in Post-Provisioning state");
                    CheckAmtConfigured = false;
                    FailedGettingInfo = false;
                    return false;
                }
                else
                {
                    logger.LogActionAndResult("SUT Provisioning state", provisioningState.ToString());
                    CheckAmtConfigured = true;
                    FailedGettingInfo = false;
                    // Link policy is only set when a wireless ME network is configured. Without
                    // one, LMS counts as up and the method ends with success.
                    if (ConfigMeEntity.MeBlock.Networks.Wireless != null)
                    {
                        try
                        {
                            bool stateOfLMSService = CheckLMSService(ref logger);
                            if (stateOfLMSService)
                            {
                                CheckLMSUp = true;
                                startTime = DateTime.Now;
                                diffTime = DateTime.Now - startTime;
                                logger.LogActionAndResult("TimeOut for Setting Link Policy 2(ME available in S0)",
                                    String.Format("{0} seconds", PollingMeByNetworkTimeOut / Const.SECOND));
                                // Retries setting link policy every DEFAULT_POLLING_INTERVAL until
                                // it stops throwing or PollingMeByNetworkTimeOut milliseconds
                                // pass. A timeout returns false with CheckLMSUp still true.
                                while (!AbortPending)
                                {
                                    try
                                    {
                                        Wait(DEFAULT_POLLING_INTERVAL, false);

                                        RemoteSutInformation.SetLinkPolicyAvailableInS0(ConfigMeEntity);
                                        logger.LogActionAndResult("Setting Link Policy 2(ME available in S0)", "Done");
                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        _logger.Error("SetLinkPolicyAvailableInS0 fail: " + ex.Message,ex);
                                    }
                                    diffTime = DateTime.Now - startTime;
                                    if (diffTime.TotalMilliseconds >= PollingMeByNetworkTimeOut)
                                    {
                                        logger.LogActionAndResult("TimeOut-Done setting Link Policy 2(ME available in S0)",
                                            "Failed");
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                CheckLMSUp = false;
                                logger.LogActionAndResult("Setting Link Policy 2(ME available in S0)",
                                    "Failed to set Link Policy 2(ME available in S0) because LMS is not running");
                                return false;
                            }
                        }
                        catch (Exception e)
                        {
                            logger.LogActionAndResult("Setting Link Policy 2(ME available in S0)", "Failed. Error details: {0}", e.Message);
                            return false;
                        }
                    }
                    else
                        CheckLMSUp = true;
                }
            }
            // Reached on every path that did not return early. These are the skip case, the case
            // without a wireless ME network, a successful link policy set, and an abort during
            // either loop. All report success.
            CheckAmtConfigured = true;
            FailedGettingInfo = false;
            CheckLMSUp = true;

            return true;
        }

        /// <summary>
        /// Checks the LMS service through RemoteServiceManager and starts it if it is not running.
        /// It reads the status once more right after the start, with no wait in between. Any
        /// exception counts as not running.
        /// </summary>
        private bool CheckLMSService(ref Utils.ResultsLog.IResultLogger logger)
        {
            RemoteServiceManager remoteServiceUtils = new RemoteServiceManager(LMSserviceName, ConfigMeEntity);

            try
            {
                if (remoteServiceUtils.GetServiceStatus() != ServiceStatus.RUNNING)
                {
                    remoteServiceUtils.StartService();
                }

                if (remoteServiceUtils.GetServiceStatus() != ServiceStatus.RUNNING)
                {
                    logger.LogActionAndResult("Checking LMS service", "Failed, can not start LMS Service");
                    return false;
                }
                else
                {
                    logger.LogActionAndResult("Checking LMS service", "Done, LMS Service is running");
                    return true;
                }

            }
            catch (Exception exp)
            {
                _logger.Error(exp);
                logger.LogActionAndResult("Checking LMS service", exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the ME signal from the power provider. Only MeState.ON counts as on.
        /// </summary>
        private static bool IsMeOn(ref Utils.ResultsLog.IResultLogger logger)
        {
            if (PetsPowerProvider.CurrentProvider.GetMeState() == MeState.ON)
            {
                logger.LogActionAndResult("Checking ME State", "Done, ME is On");
                return true;
            }
            else
            {
                logger.LogActionAndResult("Checking ME State", "Done, ME signal is off");
                return false;
            }
        }

        /// <summary>
        /// Check if the host is reachable through PETS agent.
        /// There is an option to skip this check.
        /// </summary>
        /// <returns>true if Local agent is installed and alive</returns>
        private bool IsLocalAgentActive(ref Utils.ResultsLog.IResultLogger logger)
        {
            // Tries a direct agent connection first. When that fails, it checks whether the agent
            // service exists on the host, with five attempts spaced 5 seconds apart, and if so
            // tries to start it. The installed and running flags set along the way let
            // CheckBaseState pick a specific failure reason.
            if (!SkipLocalAgentChecks)
            {
                if (!CheckConnectivity(ref logger))
                {
                    if (IsLocalAgentServiceInstalled(ref logger, noOfRetries: 5, delayBetweenRetriesInMilliSec: Const.SECOND * 5))
                    {
                        if (!CheckLocalAgentAndFix(ref logger))
                        {
                            return false;
                        }
                        else return true;
                    }
                    else return false;
                }
                return true;
            }
            else
            {
                logger.LogActionAndResult("Checking PETS Agent Connectivity", "Checking PETS Agent Connectivity is not required");
                return true;
            }
        }

        /// <summary>
        /// Pings the agent address, then asks the agent for its version through PETSServicesClient.
        /// Only a non-blank version counts as connected and resets the installed and running flags
        /// to true. With neither the wireless option nor a default network, no ping is sent and the
        /// result is false.
        /// </summary>
        private bool CheckConnectivity(ref Utils.ResultsLog.IResultLogger logger)
        {
            bool ipStatusResult = false;
            NetworkDetails defaultNetwork = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default;

            logger.LogAction("Checking PETS Agent Connectivity");

            if (UseWirelessAddress)
                ipStatusResult = Pinger.SendPing(ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address,
                    Pinger.PingDestination.LocalAgent);

            else if (defaultNetwork != null)
                ipStatusResult = Pinger.SendPing(defaultNetwork.Address, Pinger.PingDestination.LocalAgent);

            if (ipStatusResult)
            {
                try
                {
                    string addressToUse = ConfigSystemEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address;
                    if (UseWirelessAddress)
                        addressToUse = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                    
                    // Like the ping above, the connection uses the wireless address when
                    // UseWirelessAddress is set and the default address otherwise.
                    PETSServicesClient hostPETSService = new PETSServicesClient(ConfigSystemEntity, null, addressToUse);
                    string agentVersion = string.Empty;
                    hostPETSService.Using<Utils.MeInfo.IMeInfo>(proxy =>
                    {
                        agentVersion = proxy.AgentVersion;
                    });
                    if (!String.IsNullOrWhiteSpace(agentVersion))
                    {
                        logger.LogResult("Done, PETS Agent is Up , PETS agent version is " + agentVersion);
                        LocalAgentInstalled = true;
                        ServiceRunning = true;
                        return true;
                    }
                    else
                        throw new Exception(String.Format("Unable to retrieve PETS agent version."));
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                    logger.LogResult("Fail, LocalAgent is Down:  " + ex.Message);
                    return false;
                }
            }
            else
            {
                logger.LogResult("Failed, Unable to connect with PETS Agent");
                return false;
            }
        }

        /// <summary>
        /// Checks through RemoteWinServiceManager, with the host's default OS user, whether the
        /// agent service exists. An attempt that throws sets the error flag, waits and retries. An
        /// attempt that answers ends the loop. For example, five throwing attempts with a 5000 ms
        /// delay wait up to 25 seconds and leave the error flag set.
        /// </summary>
        private bool IsLocalAgentServiceInstalled(ref Utils.ResultsLog.IResultLogger logger, int noOfRetries, int delayBetweenRetriesInMilliSec)
        {
            bool serviceInstalled = false;
            bool ipStatusResult = false;
            NetworkDetails defaultNetwork = ConfigMeEntity.SystemBlock.OsData.HostNetworks.Default;
            if (UseWirelessAddress)
                ipStatusResult = Pinger.SendPing(ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address,
                    Pinger.PingDestination.LocalAgent);

            else if (defaultNetwork != null)
                ipStatusResult = Pinger.SendPing(defaultNetwork.Address, Pinger.PingDestination.LocalAgent);

            if (ipStatusResult && !AbortPending)
            {
                // find default user name and password
                var user = ConfigMeEntity.SystemBlock.OsData.Users.Find(s => s.IsDefault);
                string hostIp = String.Empty;
                if (UseWirelessAddress)
                    hostIp = ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                else
                    hostIp = ConfigMeEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address;

                bool exists = false;
                RemoteWinServiceManager myServiceMgr = new RemoteWinServiceManager(hostIp, user.UserName, user.Password);
                for (int i = 0; i < noOfRetries && !exists; ++i)
                {
                    try
                    {
                        logger.LogAction($"Checking if the PETS Agent service is installed - retry # {i + 1}");
                        exists = myServiceMgr.CheckServiceExistance(serviceName);
                        ErrorOnCheckingLocalAgentIsInstalled = false;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                        logger.LogResult(String.Format("Error while checking if PETS Agent service is installed: {0}", ex.Message));
                        ErrorOnCheckingLocalAgentIsInstalled = true;
                        Wait(delayBetweenRetriesInMilliSec, false);
                        continue;
                    }
                    break;
                }
                
                if (!exists)
                {
                    serviceInstalled = false;
                    LocalAgentInstalled = false;
                    // When every attempt threw, no "not installed" result is logged here, because
                    // CheckBaseState reports the run as an installation-check error instead.
                    if (!ErrorOnCheckingLocalAgentIsInstalled) logger.LogResult(string.Format("Failed: PETS Agent service '{0}' is not installed on the SUT with IP {1}", serviceName, hostIp));
                }
                else
                {
                    logger.LogResult(string.Format("Success: PETS Agent service '{0}' is installed on the SUT", serviceName));
                    serviceInstalled = true;
                    LocalAgentInstalled = true;
                }
            }
            else
            {
                logger.LogActionAndResult("Checking if the PETS Agent is installed", "Failed: Unable to connect to the host machine. Please check your connection with the SUT");
                // Without a ping reply the service may still exist, so it is not marked as
                // missing. The false return then surfaces as a connectivity failure.
                LocalAgentInstalled = true;
            }

            return serviceInstalled;
        }

        /// <summary>
        /// Reads the agent service status on the host and starts the service if it is not running.
        /// It waits for RUNNING through WaitForServiceStatus, and returns whether the service ends
        /// up running. It also sets ServiceRunning, which CheckBaseState uses to report
        /// LocalAgentNotRunning.
        /// </summary>
        private bool CheckLocalAgentAndFix(ref Utils.ResultsLog.IResultLogger logger)
        {
            bool serviceRunning = false;
            bool ipStatusResult = false;
            NetworkDetails defaultNetwork = ConfigMeEntity.SystemBlock.OsData.HostNetworks.Default;
            if (UseWirelessAddress)
                ipStatusResult = Pinger.SendPing(ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless.Address,
                    Pinger.PingDestination.LocalAgent);

            else if (defaultNetwork != null)
                ipStatusResult = Pinger.SendPing(defaultNetwork.Address, Pinger.PingDestination.LocalAgent);

            if (ipStatusResult && !AbortPending)
            {
                // The RecordsLogger created here is not passed to any call, so all output goes to
                // the caller's logger.
                Utils.ResultsLog.RecordsLogger mlogger = new Utils.ResultsLog.RecordsLogger();

                // find default user name and password
                var user = ConfigMeEntity.SystemBlock.OsData.Users.Find(s => s.IsDefault);

                string hostIp = String.Empty;
                if (UseWirelessAddress)
                    hostIp = ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                else
                    hostIp = ConfigMeEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address;
                RemoteWinServiceManager myServiceMgr = new RemoteWinServiceManager(hostIp, user.UserName, user.Password);
                logger.LogAction("Checking PETS Agent service status");
                ServiceStatus res = myServiceMgr.GetServiceStatus(serviceName);
                logger.LogResult("The PETS Agent service status is {0}", res);

                if (res != ServiceStatus.RUNNING)
                {
                    logger.LogAction("Trying to start the agent service ");
                    myServiceMgr.StartService(serviceName);
                    if (!myServiceMgr.WaitForServiceStatus(serviceName, ServiceStatus.RUNNING, 15, Const.SECOND))
                    {
                        serviceRunning = false;
                        logger.LogResult(string.Format("Unable to start the agent service on the SUT with IP {0}", hostIp));
                        ServiceRunning = false;
                    }
                    else
                    {
                        logger.LogResult(string.Format("Success. the agent service has been started on the SUT with IP {0}", hostIp));
                        serviceRunning = true;
                        ServiceRunning = true;
                    }
                }
                else
                {
                    serviceRunning = true;
                    ServiceRunning = true;
                    LocalAgentInstalled = true;
                }
            }
            else
            {
                serviceRunning = false;
                logger.LogActionAndResult("Checking the PETS Agent service status", "Failed: Unable to connect to the host machine. Please check your connection with the SUT");
                // Without a ping reply the method returns false but leaves both flags true.
                // CheckBaseState therefore reports LocalAgentConnectivety, and the first
                // occurrence leads to a host reset rather than an immediate failure.
                ServiceRunning = true;
                LocalAgentInstalled = true;
            }

            return serviceRunning;
        }
        /// <summary>
        /// check if host OS reply to ping
        /// There is an option to skip this
        /// </summary>
        private bool IsPingHostReply(ref Utils.ResultsLog.IResultLogger logger, int timeout)
        {
            if (!SkipPingHostOs)
            {
                logger.LogActionAndResult("Pinging HOST OS", "Start Pinging HOST OS");
                logger.LogActionAndResult("Pinging HOST TimeOut",
                    string.Format("{0} seconds", BringToBasePingTimeOut / Const.SECOND));

                string sutAddressForPinging = string.Empty;
                if (UseWirelessAddress)
                {
                    logger.LogAction("Start Pinging SUT address {0}", ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address);
                    sutAddressForPinging = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                }
                else
                {
                    logger.LogAction("Start Pinging SUT address {0}", ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default?.Address);
                    var defaultNetwork = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default;
                    if (defaultNetwork != null)
                        sutAddressForPinging = defaultNetwork.Address;
                }


                DateTime startTime = DateTime.Now;
                TimeSpan diffTime = DateTime.Now - startTime;

                while (!AbortPending)
                {
                    if (Pinger.SendPing(sutAddressForPinging, Pinger.PingDestination.LocalAgent))
                    {
                        logger.LogResult("Done Pinging, there is a response to ping from SUT");
                        return true;
                    }
                    diffTime = DateTime.Now - startTime;
                    if (diffTime.TotalMilliseconds >= BringToBasePingTimeOut)
                    {
                        logger.LogResult("TimeOut-Done Pinging, there is no response to ping from SUT");
                        return false;
                    }
                    else if (diffTime.TotalMilliseconds >= timeout)
                    {
                        logger.LogResult("TimeOut-Done Pinging, there is no response to ping from SUT");
                        return false;
                    }
                }
            }

            // Also reached when an abort leaves the ping loop, and in that case too the method
            // logs this message and returns true.
            logger.LogActionAndResult("Pinging HOST OS", "Ping to host is not required");

            return true;
        }
    }
}
