/*
 * Pings the SUT's operating system until it answers, the timeout expires or an abort is requested.
 * The address is taken from the host wireless network, then a trimmed OtherAddress, then the host
 * default network, in that order of precedence. A zero Timeout or PollingInterval is replaced by
 * its default before polling starts. On the first reply the block returns true and copies the
 * reply's TTL, round trip time and status, plus the pinged address, into its output properties.
 */
using System;
using System.Net.NetworkInformation;
using ConfigCore.DataStructure.Blocks;
using Intel.PeTS.TDK;
using log4net;
using Utils;
using static Utils.Pinger;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Inherits AbortPending from StoppableTB, and the timeout property carries StoppableTimeout,
    /// which the polling loop checks on every pass.
    /// </summary>
    [TestBlock(Name = "PingHost", Description = "Preform a ping to the SUT's operating System")]
    public class TBPingHost : StoppableTB, ITestBlock
    {
        private const double DefaultPollingInterval = 250; // In milliseconds
        private const double DefaultTimeout = 150000;      // In milliseconds
        /// <summary>
        /// The debug logger is keyed on TBPingME, so its entries appear under that type name.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBPingME));

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        public TBPingHost()
        {
        }

        public bool UseWirelessAddress { get; set; }
        public string OtherAddress { get; set; }
        [StoppableTimeout]
        public double Timeout { get; set; }
        public double PollingInterval { get; set; }
        public int TTL { get; set; }
        public long RoundTripTime { get; set; }
        public System.Net.NetworkInformation.IPStatus RelayIPStatus { get; set; }
        public string HostAddress { get; set; }
        public TimeSpan PollingTime { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            _debugLog.Info("PingHost start");
            string ipAddress = string.Empty;

            /// Determine which IP to ping
            if (UseWirelessAddress)
            {
                // The wireless address comes from the host OS networks, not the ME block. A
                // missing or empty address ends the block with false before any ping is sent.
                var wirelssNewtowk = ConfigSystemBlock.OsData.HostNetworks.Wireless;
                if (wirelssNewtowk == null || string.IsNullOrEmpty(wirelssNewtowk.Address))
                {
                    logger.LogActionAndResult("Using wireless address", "Wireless address is empty");
                    return false;
                }
                logger.LogAction("Using Network Interface");
                logger.LogResult("WLAN");
                ipAddress = wirelssNewtowk.Address;
            }
            else if (!string.IsNullOrEmpty(OtherAddress))
            {
                logger.LogAction("Using Other Address for SUT {0}", OtherAddress);
                logger.LogResult("");
                ipAddress = OtherAddress.Trim();
            }
            else
            {
                var defaultNetwork = ConfigSystemBlock.OsData.HostNetworks.Default;
                if (defaultNetwork != null)
                {
                    ipAddress = defaultNetwork.Address;
                }
            }

            // Zero is detected by comparing string forms. An exact zero falls back to the defaults
            // of 250 ms polling and 150000 ms (150 s) timeout. PollingInterval is only logged; the
            // loop pings back to back.
            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DefaultPollingInterval : PollingInterval;
            Timeout = Timeout.ToString() == 0.ToString() ? DefaultTimeout : Timeout;
            logger.LogActionAndResult("Timeout", $"{Timeout / 1000} seconds");
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", $"{PollingInterval / 1000} seconds");
            logger.LogAction("Pinging address {0}", ipAddress);

            DateTime pollStart = DateTime.Now;

            // Execute loop
            TimeSpan elapsedPollingTime = new TimeSpan();
            // Starts false, so a timeout or an abort before any reply both return false without a
            // separate assignment.
            var returnVal = false;

            // An abort ends the loop on its next check, so the ping already in progress finishes
            // first.
            while (!AbortPending)
            {
                // Ping the SUT's operating system
                PingReply response;
                // The first successful reply ends polling with success and fills the TTL,
                // RoundTripTime, RelayIPStatus and HostAddress outputs. These outputs are left
                // unchanged on timeout or abort.
                if (Pinger.SendPing(ipAddress, PingDestination.Host, out response))
                {
                    logger.LogResult("Host is responding to ping. \n " +
                                     "TTL = {0} \n " +
                                     "Round trip Time (Elapsed time) in milliseconds = {1}",
                                     response.Options.Ttl.ToString(), response.RoundtripTime.ToString());
                    // These outputs are written only here; on failure they keep whatever values
                    // they held before Exec ran.
                    TTL = response.Options.Ttl;
                    RoundTripTime = response.RoundtripTime;
                    RelayIPStatus = response.Status;
                    HostAddress = ipAddress;
                    returnVal = true;
                    break;
                }

                // Elapsed time is measured after each failed ping, so the time spent in the ping
                // call itself counts toward the timeout. A success breaks out before this line, so
                // PollingTime is the time up to the last failed ping, and zero when the first ping
                // answers.
                elapsedPollingTime = DateTime.Now - pollStart;

                // Timeout
                if (Timeout.ToString() != 0.ToString() && elapsedPollingTime.TotalMilliseconds >= Timeout)
                {
                    logger.LogResult("Polling Timeout!\n " +
                    "Host is not responding to ping (polling time {0})", elapsedPollingTime.ToString());
                    // After the defaulting above, Timeout is never exactly zero, so this check
                    // always applies. For example, with Timeout 5000, polling stops at the first
                    // failed ping that ends 5000 ms or more after pollStart.
                    break;
                }
            }

            // Return values
            PollingTime = elapsedPollingTime;
            _debugLog.Info("PingHost end");
            return returnVal;
        }
    }
}
