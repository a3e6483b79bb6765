/*
 * Wakes the SUT by sending magic packets to a MAC address taken from the system configuration.
 * After an optional pre-S0 delay, Exec picks the wireless or the default host-network MAC
 * depending on UseWirelessMacAddress and fails if none is found. It then sends three packets,
 * waiting POLLING_INTERVAL after each one. Both branches overwrite MacAddress, so a value set
 * before Exec is not used.
 */
using Intel.PeTS.TDK;

using log4net;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using Utils;
using Utils.ResultsLog;
using Power;
using Utils.Exceptions;
using PIGeneral;
using ConfigCore.DataStructure.Info;

namespace PIPower
{
    [TestBlock(Name = "MagicPacket", Description = "Send Magic Packets to SUT")]
    public class TBMagicPacket : StoppableTB, ITestBlock
    {
        #region Members

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        private string _mac;

        #endregion

        #region Properties

        public string MacAddress
        {
            get { return _mac; }
            set { _mac = value; }
        }

        /// <summary>
        /// Number of packets per run; the loop counts from 1 to 3 inclusive.
        /// </summary>
        private const int NO_MAGIC_PACKETS = 3;

        private const int POLLING_INTERVAL = 2000;

        public double PreS0TransitionDelay { get; set; }

        /// <summary>
        /// configuration property: if true - use configured wireless MAC address
        /// else use the configured default MAC address
        /// </summary>
        public bool UseWirelessMacAddress { get; set; }

        #endregion


        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {
            // Zero or negative values skip the delay entirely.
            if (PreS0TransitionDelay > 0)
            {
                logger.LogActionAndResult("Delay Before moving to S0", $"{PreS0TransitionDelay / Const.SECOND} seconds");
                Wait((int)PreS0TransitionDelay);
            }
            logger.LogAction("Checking for User Input MAC Address");
            if (UseWirelessMacAddress)
            {
                // This chain has no null-conditional operators, so only the Wireless entry itself
                // and its MAC are checked for null or empty.
                NetworkDetails wireless = ConfigSystemBlock.OsData.HostNetworks.Wireless;
                if (wireless == null || string.IsNullOrEmpty(wireless.MacAddress))
                {
                    logger.LogResult("Wireless MAC address is empty");
                    return false;
                }
                MacAddress = wireless.MacAddress;
                logger.LogResult("Using Wireless MAC Address {0}", MacAddress);
            }
            else
            {
                // A null anywhere in this chain yields a null MacAddress, which the emptiness
                // check below turns into a logged failure.
                MacAddress = ConfigSystemBlock?.OsData?.HostNetworks?.Default?.MacAddress;
                logger.LogResult("Using MAC Address {0}", MacAddress);
            }

            if (string.IsNullOrEmpty(MacAddress))
            {
                logger.LogActionAndResult("Failure", "Missing MAC Address input");
                return false;
            }

            logger.LogAction("Polling Interval (time to wait before sending next magic packet)");
            logger.LogResult("{0} seconds", POLLING_INTERVAL / Const.SECOND);

            Wait(1);

            // The wait also follows the last packet, so the block returns only after three sends
            // and three waits of POLLING_INTERVAL.
            for (int x = 1; x <= NO_MAGIC_PACKETS; x++)
            {
                logger.LogAction("Send magic packet # {0}", x);
                Magician.WakeSystem(MacAddress);
                logger.LogResult("Success");
                Wait(POLLING_INTERVAL);
            }

            return true;
        }
        #endregion
    }
}
