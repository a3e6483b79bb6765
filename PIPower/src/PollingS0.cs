/*
 * Waits for the system under test to reach S0 and then, in order, for the host OS to answer ping,
 * for the local agent service to respond and for ME to report ON. Exec polls the power provider
 * for S0 and passes its own start time to each follow-up method. All stages therefore share one
 * Timeout budget counted from the start of Exec, and no stage gets a fresh one. The follow-ups are
 * chained with a short-circuit AND, so once one fails the later ones are not called. The Mestate
 * field is shared by every timeout message and keeps its last value between calls.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;
using PowerDataStructure;
using Power;
using log4net;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;
using ConfigCore.DataStructure.DevicesData;
using ConfigCore.DataStructure.Info;
using APSCommon.General;

namespace PIPower
{
    /// <summary>
    /// Polling and waiting system to move to S0,respond to ping, check Local agent service started and ME is ON(OS Up)
    /// </summary>
    [TestBlock(Name="PollingS0", Description = "Polling and waiting system to move to S0,respond to ping, check Local agent service started and ME is ON(OS Up)")]
    public class PollingS0 : StoppableTB, ITestBlock
    {
        //this is the timeout given by the test user
        [StoppableTimeout]
        public double Timeout { get; set; }

        //the polling interval
        public double PollingInterval { get; set; }

        //option to choose whether to verify channels using ME FW or not
        public bool SkipMeChecks { get; set; }

        //option to choose whether to check the local agent or not
        public bool SkipLocalAgent { get; set; }

        //option to choose whether to ping the SUT or not
        public bool SkipPingHostOs { get; set; }

        //option to choose whether to check local agent or ping in a wireless way
        public bool UseWirelessAddress { get; set; }

        /// <summary>
        /// When true, Exec skips the S0 polling loop and treats S0 as already reached, so only the
        /// follow-up checks run and PollingTime stays zero.
        /// </summary>
        public bool IsSystemStateS0 { get; set; }
        /// <summary>
        /// Fills the first slot of every timeout message. It keeps this text when SkipMeChecks is
        /// set; otherwise each timeout overwrites it with the upper-cased system state read from
        /// the power provider.
        /// </summary>
        private string Mestate = "No Me Signal";
        const double DEFAULT_POLLING_INTERVAL = 250;

        /// <summary>
        /// Interval in milliseconds forced onto PollingInterval when the APS device uses a manual
        /// power provider; being non-zero, it survives the later zero-to-default check.
        /// </summary>
        private const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000;
        /// <summary>
        /// True when the configured APS device's provider type is a manual one, as decided by
        /// PowerProviderHelper.
        /// </summary>
        private bool UpdatePollingIntervalNeeded(ApsDevice apsDevice)
        {
            return PowerProviderHelper.IsManualProvider(apsDevice.ProviderType);
        }
       
       
        //a Config entity that holds all of the System's fields
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

         /// <summary>
         /// All three follow-up checks after S0 are enabled by default and must be turned off one
         /// by one.
         /// </summary>
         public PollingS0()
        {

            SkipLocalAgent = false;
            SkipPingHostOs = false;
            SkipMeChecks = false;
        }
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PollingS0));

        //this is the time it actually took to move to S0 according to the hook
        public TimeSpan PollingTime { get; set; }

        //the system state
        public SystemState SystemPowerState { get; set; }

            /// <summary>
            /// Returns true only when S0 is reached and every follow-up check that is not skipped
            /// succeeds; any exception is logged and turned into false.
            /// </summary>
            public bool Exec(ref IResultLogger logger)
            {
                try
                {
                    bool res = true;
                    // The manual-provider override runs before the zero check. For example, a
                    // manual device with PollingInterval 0 ends at 2000, while a non-manual one
                    // with 0 becomes 250.
                    if (UpdatePollingIntervalNeeded(ConfigSystemEntity.DeviceBlock.Aps))
                    {
                        PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
                    }
                    bool isS0State = false;

                    // Because string forms are compared, only a value that prints as "0" is
                    // replaced; the resulting interval is reported in the log below.
                    PollingInterval = PollingInterval.ToString() == 0.ToString() ? DEFAULT_POLLING_INTERVAL : PollingInterval;

                    //Add the initial state of the test step

                    logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
                    logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));
                    logger.LogAction("Start Polling S0 Signal");

                    // This start time is handed to every follow-up method, which measures its
                    // elapsed time from it. For example, with Timeout 60000 and S0 seen after
                    // 20000 ms, the ping stage has about 40000 ms left.
                    DateTime startTime = DateTime.Now;
                    TimeSpan pollingTime = new TimeSpan();

                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Start Polling"); }

                    if (IsSystemStateS0)
                    {
                        isS0State = true;
                    }
                    else
                    {
                        isS0State = false;
                    }
                    // Polls the provider until S0 is seen or an abort is pending. A Timeout of
                    // exactly 0 allows a single poll, and a negative Timeout never expires, so the
                    // loop then ends only on S0 or an abort.
                    while (!isS0State && !AbortPending)
                    {
                        isS0State = PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S0);
                        pollingTime = DateTime.Now - startTime;

                        if (Timeout.ToString() == 0.ToString() || isS0State)
                        {
                            break;
                        }
                        else if (Timeout >= 0 && pollingTime.TotalMilliseconds >= Timeout)
                        {
                            // Timeout is in milliseconds and is compared with the elapsed time. On
                            // expiry the result line reports states read fresh from the provider,
                            // and Exec returns false without running any follow-up check.
                            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Timeout"); }
                            isS0State = false;
                            if (!SkipMeChecks)
                            {
                                Mestate = PetsPowerProvider.CurrentProvider.GetSystemState().ToString().ToUpper();
                            }
                            logger.LogResult(string.Format("Timeout. (System State: {0}, Power Source: {1}, ME State: {2})",
                                    Mestate, PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper(),
                                    PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper()));
                            return isS0State;
                        }
                    }

                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done Polling"); }

                    // Reached with false when the loop ended on an abort, or when a Timeout of 0
                    // allowed one poll that did not see S0.
                    if (!isS0State)
                    {
                        logger.LogResult("Polling stopped, SUT is not S0");
                        return false;
                    }

                    logger.LogResult("Done, SUT is S0");

                    // Each stage runs only if it is not skipped and no abort is pending. Because
                    // of the && short-circuit, a failed earlier stage also stops the later ones;
                    // for example, a failed ping means neither the local agent nor ME is polled.
                    if (!SkipPingHostOs && !AbortPending)
                    {
                        res = res && PingHostOS(ref logger, startTime);
                    }

                    if (!SkipLocalAgent && !AbortPending)
                    {
                        res = res && PollingLocalAgentSignals(ref logger, startTime);
                    }

                    if (!SkipMeChecks && !AbortPending)
                    {
                        res = res && PollingMESignals(ref logger, startTime);
                    }

                    // Recorded once S0 has been reached, even when a later check fails;
                    // PollingTime likewise holds only the S0 stage's elapsed time.
                    SystemPowerState = SystemState.S0;

                    PollingTime = pollingTime;

                    // Firmware status for S0 is logged after all follow-up checks, and only when
                    // no abort is pending.
                    if (isS0State && !AbortPending)
                    {
                        FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false, PowerDataStructure.SystemState.S0);
                    }
                    return res;
                }
                catch (Exception ex)
                {
                    _debugLog.Error(ex);
                    // Braces in the exception text become parentheses because the logger treats
                    // its text as a format string, as its calls with {0} arguments show.
                    string sout = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

                    // If an action is still open, the error closes it as its result; otherwise a
                    // new action and result pair is written.
                    if (logger.WaitingAction)
                        logger.LogResult(sout);
                    else
                        logger.LogActionAndResult("Error has been found while running the Test Step", sout);
                    return false;
                }
            }


        /// <summary>
        /// Pings the device's IPv4 address and polls to see if we get a valid response, until the timeout.
        /// </summary>
        /// <returns>True if a ping successfully came back</returns>
        private bool PingHostOS(ref IResultLogger logger, DateTime startTime)
        {

            //polling for a host signal
            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Start Pinging"); }
            
            string os = string.Empty;
            // With UseWirelessAddress the wireless address is pinged. Otherwise the default
            // network's address is used, and if there is no default network the target stays an
            // empty string.
            if (UseWirelessAddress)
            {
                logger.LogAction("Start Pinging SUT address {0}", ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address);
                os = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
            }
            else
            {
                logger.LogAction("Start Pinging SUT address {0}", ConfigSystemEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address);
                NetworkDetails defaultNetwork = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default;
                if (defaultNetwork != null)
                {
                    os = defaultNetwork.Address;
                }
            }

            bool pingHostOs = false;
            // A zero-length span; it is overwritten after each ping.
            TimeSpan pollingTime = startTime - startTime;

            // Pings until an answer, an abort or a timeout measured from Exec's start. With
            // Timeout 0 the loop stops after one ping, and the method returns that ping's result.
            while (!pingHostOs && !AbortPending)
            {
                //Check the signal
                pingHostOs = Pinger.SendPing(os);
                pollingTime = DateTime.Now - startTime;

                if (Timeout.ToString() == 0.ToString() || pingHostOs)
                {
                    break;
                }
                else
                {
                    // On expiry the failure is logged with the current provider states and false
                    // is returned at once.
                    if ((Timeout >= 0) && (pollingTime.TotalMilliseconds >= Timeout))
                    {
                        if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Timeout"); }
                        pingHostOs = false;
                        if (!SkipMeChecks)
                        {
                            Mestate = PetsPowerProvider.CurrentProvider.GetSystemState().ToString().ToUpper();
                        }
                        logger.LogResult(string.Format("Timeout - there is no response to ping from SUT. (System State: {0}, Power Source: {1}, ME State: {2})",
                                    Mestate, PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper(),
                                    PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper()));
                        return pingHostOs;
                    }
                }
            }

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done Pinging"); }

            // The elapsed time is counted from Exec's start, so it includes the time spent waiting
            // for S0.
            logger.LogResult("Done Pinging, there is a response to ping from SUT. Polling time {0}", pollingTime.ToString());
            return pingHostOs;
        }


        /// <summary>
        /// function that determines whether the ME channel is up or not
        /// </summary>
        bool PollingMESignals(ref IResultLogger logger, DateTime startTime)
        {
            //Bios Init to MeBus ready
            logger.LogAction("Start Polling ME Signal");

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Start Polling ME signal"); }

            // ME counts as up only when the provider's ME state equals MeState.ON; any other value
            // keeps the loop polling.
            bool meState = false;

            //Check the signal
            while (!meState && !AbortPending)
            {
                meState = (MeState.ON == PetsPowerProvider.CurrentProvider.GetMeState());

                TimeSpan pollingTime = DateTime.Now - startTime;

                if (Timeout.ToString() == 0.ToString() || meState)
                {
                    break;
                }
                else if ((Timeout >= 0) && (pollingTime.TotalMilliseconds >= Timeout))
                {
                    // Expiry uses the shared budget from Exec's start, so long S0, ping and agent
                    // stages leave less time for ME.
                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Timeout"); }

                    if (!SkipMeChecks)
                    {
                        Mestate = PetsPowerProvider.CurrentProvider.GetSystemState().ToString().ToUpper();
                    }
                    logger.LogResult(string.Format("Timeout - ME is Off. (System State: {0}, Power Source: {1}, ME State: {2})",
                                Mestate, PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper(),
                                PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper()));
                    // Always false here, because the loop is still running only while ME was not
                    // seen ON.
                    return meState;
                }
            }

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done Polling"); }

            logger.LogResult("Done, ME is On");

            return meState;
        }

        /// <summary>
        /// function that determines whether the local agent service is up
        /// </summary>
        public bool PollingLocalAgentSignals(ref IResultLogger logger, DateTime startTime)
        {
            // Holds the result of the plain ping made on each pass; the agent itself is queried
            // only after the ping answers.
            bool signalStatus = false;
            logger.LogAction("Start Polling LocalAgent Signal");

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Start Polling"); }

            // Set true only when the agent service reports itself available.
            bool isLaction = false;

            //Check the signal
            while (!isLaction && !AbortPending)
            {

                //test pinging the host os to test if our local agent might be up

                if (UseWirelessAddress)
                {
                    signalStatus = Pinger.SendPing(ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address);
                }
                else
                {
                    // A missing default network becomes an empty ping target.
                    signalStatus = Pinger.SendPing(ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default?.Address ?? string.Empty);
                }



                TimeSpan pollingTime = DateTime.Now - startTime;

                // An agent client is built only once the host answers ping; a pass without a ping
                // answer just goes on to the timeout check.
                if (signalStatus)
                {
                    try
                    {
                        // The default address is taken first and replaced by the wireless address
                        // when UseWirelessAddress is set, matching the address just pinged.
                        string address = ConfigSystemEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address;

                        if (UseWirelessAddress)
                        {
                            address = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                        }

                        PETSServicesClient client = new PETSServicesClient(ConfigSystemEntity, null, address);
                        // A new client is created on every pass that got a ping answer.
                        isLaction = client.IsAgentServiceAvailable(2000, 10);
                    }
                    catch
                    {
                        // A failing agent query is retried while time remains. After the timeout
                        // the method returns false at once, without writing the timeout log line
                        // that the normal path writes.
                        isLaction = false;
                        if (!((Timeout >= 0) && (pollingTime.TotalMilliseconds >= Timeout)))
                            continue; 
                        else
                            return isLaction;
                    }
                }

                // As in the other stages, a Timeout of 0 allows one pass and a negative Timeout
                // never expires.
                if (Timeout.ToString() == 0.ToString() || isLaction)
                {
                    break;
                }

                else if ((Timeout >= 0) && (pollingTime.TotalMilliseconds >= Timeout))
                {
                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Timeout"); }

                    isLaction = false;

                    if (!SkipMeChecks)
                    {
                        Mestate = PetsPowerProvider.CurrentProvider.GetSystemState().ToString().ToUpper();
                    }
                    logger.LogResult(string.Format("Timeout - local agent is not responding. (System State: {0}, Power Source: {1}, ME State: {2})",
                                Mestate, PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper(),
                                PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper()));
                    // Returns false after logging the provider states.
                    return isLaction;

                }

            }

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done Polling"); }

            logger.LogResult("Done, LocalAgent is Up");

            return isLaction;
        }
    }
}
