/*
 * Chooses an address and pings it, retrying once when the first ping fails. The wireless address
 * from ConfigMeBlock is used when UseWirelessAddress is set, otherwise a non-empty OtherAddress,
 * otherwise the default network's address. The only false result comes from asking for the
 * wireless address when none is configured. Every other path returns true, whatever the ping
 * replies were.
 */
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using System.Net.NetworkInformation;

namespace PIGeneral
{
    [TestBlock(Name = "WakeME", Description = "Perform ME ping to the machine to wake ME")]
    [System.Obsolete("This TB is no more used")]
    public class TBWakeME : ITestBlock
    {
        public bool UseWirelessAddress { get; set; }

        public string OtherAddress { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            var pingAddress = string.Empty;
            // UseWirelessAddress takes precedence: when it is set, OtherAddress is ignored even if
            // it is filled in.
            if (UseWirelessAddress)
            {
                NetworkDetails wirelessDetails = ConfigMeBlock.Networks.Wireless;
                if (wirelessDetails == null || string.IsNullOrEmpty(wirelessDetails.Address))
                {
                    logger.LogActionAndResult("Using wireless address", "Wireless address is empty");
                    return false;
                }
                logger.LogAction("Using Wireless Address {0}", wirelessDetails.Address);
                logger.LogResult("");
                pingAddress = wirelessDetails.Address;
            }
            else if (!string.IsNullOrEmpty(OtherAddress))
            {
                logger.LogAction("Using Other Address for SUT {0}", OtherAddress);
                logger.LogResult("");
                // The address is trimmed for the ping, but the log line above shows it untrimmed.
                pingAddress = OtherAddress.Trim();
            }
            else
            {
                // If there is no default network entry, the address becomes an empty string and
                // the ping is still attempted with it.
                pingAddress = ConfigMeBlock.Networks.Default?.Address ?? string.Empty;
            }

            logger.LogAction("Pinging address {0}", pingAddress);

            // The first ping seems to wake ME up, probably just a nice effect from building
            // the ARP cache/tables - so it may fail but works fine second time.
            // Ping once more if no reply was returned - should wake ME up
            PingReply pingReply;
            if (!Pinger.SendPing(pingAddress, Pinger.PingDestination.Primary, out pingReply))
            {
                // The retry's reply is not checked, and either outcome reaches the same result
                // below.
                Pinger.SendPing(pingAddress, Pinger.PingDestination.Primary, out pingReply);
            }

            logger.LogResult("Ping sent to wake ME");

            return true;
        }
    }
}
