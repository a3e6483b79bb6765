using Intel.PeTS.TDK;
using log4net;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Send ping to ME interface of selected SUT
    /// </summary>
    [TestBlock(Name = "PingME", Description = "Preform a ping to ME (AMT) interface. ")]
    public class TBPingME : StoppableTB, ITestBlock
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBPingME));

        public TBPingME()
        {
        }
        /// <summary>
        /// Used when PollingInterval is 0: 250 ms.
        /// </summary>
        private const double DefaultPollingInterval = 250;

        /// <summary>
        /// Used when Timeout is 0: 150000 ms, which is 150 s.
        /// </summary>
        private const double DefaultTimeout = 150000;

        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity { get; set; }
        [ConfigMember]
        public ConfigCore.DataStructure.Blocks.SystemBlock ConfigSystemBlock { get; set; }

        public PetsPowerDataStructure.PowerPackage CurrentPowerPackage
        {
            get { return _currentPowerPackage; }
            set { _currentPowerPackage = value; }
        }

        /// <summary>
        /// This is the state to which we expect to move eventually. This is the state that is expected at the end of the test. 
        /// This state ensures that any changes that need to happen actually occur before the test finishes.
        /// </summary>
        PetsPowerDataStructure.PowerPackage _inputPowerPackage = PetsPowerDataStructure.PowerPackage.ON;

        /// <summary>
        /// Represents the current power package that the system is in.
        /// </summary>
        PetsPowerDataStructure.PowerPackage _currentPowerPackage = PetsPowerDataStructure.PowerPackage.ON;

        /// <summary>
        /// "Use Wireless Address" input property
        /// </summary>
        public bool UseWirelessAddress { get; set; }

        /// <summary>
        /// "Other Address" input property.
        /// </summary>
        /// <remarks>
        /// If UseWirelessAddress is true, the address is retrieved from the MeEntity's Wirelss network
        /// If UseWirelessAddress is false, this address overrides the MeEntity Address (its either us this or other)
        /// If this property is empty the address is retrieved from the MeEntity's default network.
        /// </remarks>
        public string OtherAddress { get; set; }

        /// <summary>
        /// "TIMEOUT" input property
        /// </summary>
        [StoppableTimeout]
        public double Timeout { get; set; }

        /// <summary>
        /// "Polling Interval" input property.
        /// </summary>
        public double PollingInterval { get; set; }

        /// <summary>
        /// This is the state to which we expect to move eventually. This is the state that is expected at the end of the test. 
        /// This state ensures that any changes that need to happen actually occur before the test finishes.
        /// </summary>
        public PetsPowerDataStructure.PowerPackage InputPowerPackage
        {
            get { return _inputPowerPackage; }
            set { _inputPowerPackage = value; }
        }

        /// <summary>
        /// TTL output property.
        /// </summary>
        public int TTL { get; set; }

        /// <summary>
        /// Round Trip Time (elapsed time) output property.
        /// </summary>
        public long RoundTripTime { get; set; }

        /// <summary>
        /// Relay IP status output property.
        /// </summary>
        public System.Net.NetworkInformation.IPStatus RelayIPStatus { get; set; }

        /// <summary>
        /// ME address output property.
        /// </summary>
        public string MeAddress { get; set; }

        /// <summary>
        /// Polling time output property.
        /// </summary>
        public System.TimeSpan PollingTime { get; set; }

        /// <summary>
        /// PingME Exec Function
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                var meStateValidator = new MePower.Engine.MeStateValidator(ConfigMeEntity.SystemBlock.PlatformData.Platform);
                // If the expected ME connectivity for this platform and power transition is
                // OFF, no ping is needed and the block passes.
                if (MePower.Engine.MeStateValidatorWrapper.ExpectedMeState(meStateValidator, MePower.DataStructure.MeOperation.ME_COMMAND, ConfigMeEntity, InputPowerPackage, CurrentPowerPackage).Item2 == MePower.DataStructure.MeConnectivity.OFF)
                {
                    logger.LogActionAndResult("ME is not supposed to be on with current configuration", "Pass - No ME check required");
                    return true;
                }
                string address = string.Empty;
                // Address priority is: wireless (fails when empty), then OtherAddress, then the
                // default ME network. The last can be an empty string.
                if (UseWirelessAddress)
                {
                    var wirelessNetwork = ConfigMeEntity.MeBlock.Networks.Wireless;
                    if (wirelessNetwork == null || string.IsNullOrEmpty(wirelessNetwork.Address))
                    {
                        logger.LogActionAndResult("Using wireless address", "Wireless address is empty");
                        return false;
                    }

                    logger.LogAction("Using Wireless Address {0}", wirelessNetwork.Address);
                    logger.LogResult("");

                    address = wirelessNetwork.Address;
                }
                else if (!string.IsNullOrEmpty(OtherAddress))
                {
                    logger.LogAction("Using Other Address for SUT {0}", OtherAddress);
                    logger.LogResult("");
                    address = OtherAddress.Trim();
                }
                else
                {
                    address = ConfigMeEntity.MeBlock.Networks.Default?.Address ?? string.Empty;
                }

                // Zero is detected by comparing strings. Values in ms are logged as seconds; for
                // example, 150000 is shown as 150 seconds.
                PollingInterval = PollingInterval.ToString() == 0.ToString() ? DefaultPollingInterval : PollingInterval;
                Timeout = Timeout.ToString() == 0.ToString() ? DefaultTimeout : Timeout;
                logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / 1000d));
                logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / 1000d));
                logger.LogAction("Pinging address {0}", address);

                var valuesStartTime = System.DateTime.Now;
                System.TimeSpan pollingTime = new System.TimeSpan();
                var conditionMet = false;

                // PollingInterval is only logged and never waited on, so pings repeat back to back
                // until a reply, the timeout, or an abort.
                while (!AbortPending)
                {
                    System.Net.NetworkInformation.PingReply reply;

                    if (Utils.Pinger.SendPing(address, Utils.Pinger.PingDestination.ME, out reply, null))
                    {
                        logger.LogResult("ME is responding to ping. \n TTL = {0} \n Round trip Time (Elapsed time) in milliseconds = {1}", reply.Options.Ttl.ToString(), reply.RoundtripTime.ToString());
                        
                        TTL = reply.Options.Ttl;
                        RoundTripTime = reply.RoundtripTime;
                        RelayIPStatus = reply.Status;
                        MeAddress = address;
                        
                        conditionMet = true;
                        break;
                    }
                    else
                    {
                        pollingTime = System.DateTime.Now - valuesStartTime;
                        // Timeout cannot be 0 here because it was defaulted above, so this check
                        // always applies.
                        if (Timeout.ToString() != 0.ToString())
                        {
                            if (pollingTime.TotalMilliseconds >= Timeout)
                            {
                                logger.LogResult("Polling Timeout!\n ME is not responding to ping (polling time {0})", pollingTime.ToString());
                                break;
                            }
                        }
                    }
                }
                // PollingTime stays zero when the first ping succeeds, because it is only updated
                // on failures.
                PollingTime = pollingTime;
                // The result is false on timeout or abort, and true only after a successful reply.
                return conditionMet;
            }

            catch (System.Exception e)
            {
                Utils.Exceptions.ExceptionExtention.ReportUserAndDebugLog(e, _debugLog, logger);
                return false;
            }
        }
    }
}
