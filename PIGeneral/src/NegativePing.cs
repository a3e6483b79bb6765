/*
 * Implements a stoppable test block that passes once the pinged SUT addresses stop answering ping.
 * Exec first picks the address to ping, in this order of precedence: the ME wireless address when
 * UseWirelessAddress is set, then OtherAddress, then the addresses chosen by PingDestination from
 * the ME and host configuration blocks. It then fills in defaults for a zero Timeout or
 * PollingInterval. Finally it loops, pinging until neither address answers, the timeout passes or
 * an abort is pending, and exposes the elapsed time through PollingTime.
 */
using System;
using System.Net.NetworkInformation;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using Intel.PeTS.TDK;
using Utils;
using Utils.MessagesManager;
using static Utils.Pinger;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "NegativePing", Description = "Perform a negative ping to the SUT")]
    public class NegativePing : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Defaults applied in Exec when PollingInterval or Timeout is left at zero.
        /// </summary>
        private const double DefaultPollingInterval = 250; // In milliseconds
        private const double DefaultTimeout = 300000;      // In milliseconds

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        public NegativePing()
        {
            // Both is the default destination, so the ME and host default addresses are pinged
            // unless a property overrides it.
            PingDestination = PingDestination.Both;
        }

        public string OtherAddress { get; set; }
        public bool UseWirelessAddress { get; set; }
        public PingDestination PingDestination { get; set; }
        [StoppableTimeout]
        public double Timeout { get; set; }
        public double PollingInterval { get; set; }
        /// <summary>
        /// Output set at the end of Exec with the elapsed polling time.
        /// </summary>
        public TimeSpan PollingTime { get; set; }

        /// <summary>
        /// Only the wireless path fails early on a missing address; the PingDestination paths leave
        /// pingedAddress empty when the chosen network is null and still go on to ping it.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            string pingedAddress = string.Empty;
            string extraAddress = null;

            if (UseWirelessAddress)
            {
                NetworkDetails wirelessNetwork = ConfigMeBlock.Networks.Wireless;
                if (wirelessNetwork == null || string.IsNullOrEmpty(wirelessNetwork.Address))
                {
                    logger.LogActionAndResult("Using wireless address", "Wireless address is empty");
                    return false;
                }

                pingedAddress = wirelessNetwork.Address;
            }
            else if (!string.IsNullOrEmpty(OtherAddress))
            {
                logger.LogActionAndResult("Using Other Address for ping", OtherAddress);
                // Trimmed so leading or trailing spaces are not passed to the ping.
                pingedAddress = OtherAddress.Trim();
            }
            else
            {
                // Determine ping destination
                switch (PingDestination)
                {
                    case PingDestination.ME:
                        logger.LogActionAndResult("Using ME Address for ping", ConfigMeBlock?.Networks?.Default?.Address);

                        NetworkDetails meDefaultNework = ConfigMeBlock.Networks.Default;
                        if (meDefaultNework != null)
                        {
                            pingedAddress = meDefaultNework.Address;
                        }
                        break;

                    case PingDestination.Host:
                        logger.LogActionAndResult("Using Host Address for ping", ConfigSystemBlock?.OsData?.HostNetworks?.Default?.Address);

                        NetworkDetails hostDefaultNetwork = ConfigSystemBlock.OsData.HostNetworks.Default;
                        if (hostDefaultNetwork != null)
                        {
                            pingedAddress = hostDefaultNetwork.Address;
                        }
                        break;

                    case PingDestination.Both:
                        logger.LogActionAndResult("Using Host and ME Address for ping",
                            $"{ConfigSystemBlock?.OsData?.HostNetworks?.Default?.Address} and {ConfigMeBlock?.Networks?.Default?.Address}");

                        // In the Both case the ME address is always taken; the host address is
                        // added only when the host default network exists.
                        NetworkDetails hostNewtork = ConfigSystemBlock.OsData.HostNetworks.Default;
                        NetworkDetails meDefaultNetwork = ConfigMeBlock.Networks.Default;
                        if (meDefaultNetwork != null)
                        {
                            pingedAddress = meDefaultNetwork.Address;
                        }
                        // extraAddress stays null when the host network is missing, and the loop
                        // then checks only the ME address.
                        if (hostNewtork != null)
                        {
                            extraAddress = hostNewtork.Address;
                        }
                        break;

                    default:
                        logger.LogActionAndResult("Using ME Address for ping", OtherAddress);

                        NetworkDetails meNetwork = ConfigMeBlock.Networks.Default;
                        if (meNetwork != null)
                        {
                            pingedAddress = meNetwork.Address;
                        }
                        break;
                }
            }
            // A zero value, compared through its string form, is replaced by the default. A
            // Timeout of 0 becomes 300000 ms and is logged as 300 seconds; a PollingInterval of 0
            // becomes 250 ms and is logged as 0.25 seconds.
            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DefaultPollingInterval : PollingInterval;
            Timeout = Timeout.ToString() == 0.ToString() ? DefaultTimeout : Timeout;
            logger.LogActionAndResult("Timeout", $"{Timeout / 1000} seconds");
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", $"{PollingInterval / 1000} seconds");

            if (extraAddress == null)
            {
                logger.LogAction("Pinging address {0}", pingedAddress);
            }
            else
            {
                logger.LogAction("Pinging addresses are {0} and {1}", pingedAddress, extraAddress);
            }

            DateTime pollStart = DateTime.Now;

            // Execute loop
            TimeSpan elapsedPollingTime = new TimeSpan();
            var returnVal = true;

            // Each round pings pingedAddress first and tries extraAddress only if the first gets
            // no reply. The block succeeds as soon as a round gets no reply from either address;
            // any reply marks the round as failed and polling continues. If AbortPending is
            // already set before the first round, the loop is skipped and true is returned.
            while (!AbortPending)
            {
                PingReply response;
                if (Pinger.SendPing(pingedAddress, PingDestination, out response))
                {
                    returnVal = false;
                }
                else
                {
                    if (extraAddress != null && Pinger.SendPing(extraAddress, PingDestination, out response))
                    {
                        returnVal = false;
                    }
                    else
                    {
                        logger.LogResult("As Expected, SUT is not responding to ping");
                        returnVal = true;
                        break;
                    }
                }

                // Elapsed time is updated only after a round that still saw a reply. On success
                // PollingTime therefore holds the time measured at the end of the previous round,
                // or zero if the first round was already silent.
                elapsedPollingTime = DateTime.Now - pollStart;

                // Timeout
                if (Timeout.ToString() != 0.ToString() && elapsedPollingTime.TotalMilliseconds >= Timeout)
                {
                    // A SUT that is still replying when the timeout elapses counts as a failure;
                    // with the default of 300000 ms this happens after 300 seconds of replies.
                    returnVal = false;
                    logger.LogResult("Polling Timeout! (Polling time {0})", elapsedPollingTime.ToString());
                    break;
                }
            }

            // Return values
            PollingTime = elapsedPollingTime;
            return returnVal;
        }
    }
}
