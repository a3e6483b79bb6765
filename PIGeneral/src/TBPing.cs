/*
 * Polls a ping target on the system under test until it answers, the timeout runs out, or the step
 * is aborted. Exec first picks the address: the wireless ME address, else a user-given address,
 * else the wired ME address. In the wired case the OS host address becomes a second target when
 * the two differ. It then fills zero polling settings with defaults, pings each target once per
 * round and waits PollingInterval between rounds; the step passes when any target answers.
 */
using System;
using Intel.PeTS.TDK;
using log4net;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using ConfigCore.DataStructure.Blocks;
using Utils;

namespace PIGeneral
{
    [TestBlock(Name = "Ping", Description = "Perform a ping to the SUT Operating System")]
    public class TBPing : StoppableTB, ITestBlock
    {
        /// <summary>
        /// These apply when PollingInterval or Timeout is left at zero: 250 ms between rounds and
        /// 150 s overall.
        /// </summary>
        const double DefaultPollingInterval = 250; // in milisec
        const double DefaultTimeout = 150000; // in milisec

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        public TBPing() { }

        /// <summary>
        /// Used only when UseWirelessAddress is false; surrounding whitespace is trimmed before
        /// use.
        /// </summary>
        public string OtherAddress { get; set; }

        public bool UseWirelessAddress { get; set; }

        [StoppableTimeout]
        public double Timeout { get; set; }

        public double PollingInterval { get; set; }

        public TimeSpan PollingTime { get; set; }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            string ArpingAddress = null;
            string Arping2ndInterfaceAddress = null;

            NetworkDetails networSelected = null;

            // The wireless choice wins over OtherAddress, and a missing or empty wireless address
            // fails the step before any ping is sent.
            if (UseWirelessAddress)
            {
                networSelected = ConfigMeBlock.Networks.Wireless;
                if ((networSelected == null) || (string.IsNullOrEmpty(networSelected.Address)))
                {
                    logger.LogActionAndResult("Using wireless address", "Wireless address is empty");
                    return false;
                }
                logger.LogAction("Using Wireless Address {0}", networSelected.Address);
                logger.LogResult("");
                ArpingAddress = networSelected.Address;
            }
            else if (!string.IsNullOrEmpty(OtherAddress))
            {
                logger.LogAction("Using Other Address for ping: {0}", OtherAddress);
                logger.LogResult("");

                ArpingAddress = OtherAddress.Trim();
            }
            else
            {
                  // if the MEI is OOB compare the ME address to the OS address      
                NetworkDetails ArpingMEAdress = ConfigMeBlock.Networks.Default;
                NetworkDetails ArpingOSAdress = ConfigSystemBlock.OsData.HostNetworks.Default;
                
                // The step fails here only when both wired entries are missing; either one alone
                // is enough.
                if((ArpingMEAdress== null) && (ArpingOSAdress==null) )
                {
                    logger.LogActionAndResult("Using wired address", "Wired address is invalid");
                    return false;
                }

                // The ME address is the primary target. Differing ME and OS addresses are both
                // pinged, while equal ones are pinged only once.
                if (ArpingMEAdress != null)
                {
                    ArpingAddress = ArpingMEAdress.Address;
                    if ((ArpingOSAdress != null) && (ArpingOSAdress.Address != ArpingMEAdress.Address))
                    {
                        Arping2ndInterfaceAddress = ArpingOSAdress.Address;
                    }

                } 
                else
                {
                    // With no ME entry, the OS host address is the only target.
                    ArpingAddress = ArpingOSAdress.Address;
                }
            }
            






            // Compares the text forms against "0", so only a zero value is replaced; the defaults
            // are written back into the properties.
            PollingInterval = (PollingInterval.ToString() == 0.ToString()) ? DefaultPollingInterval : PollingInterval;
            Timeout = (Timeout.ToString() == 0.ToString()) ? DefaultTimeout : Timeout;
            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", (Timeout / 1000.0)));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", (PollingInterval / 1000.0)));

            if(Arping2ndInterfaceAddress == null)
            {
                logger.LogAction("Pinging address is {0}", ArpingAddress);
            }            
            else
            {
                logger.LogAction("Pinging addresses are {0} and {1}", ArpingAddress , Arping2ndInterfaceAddress );
            }
            logger.LogResult("Success");

            // start is taken after setup, so address selection and logging do not count toward
            // Timeout.
            DateTime start = DateTime.Now;
            TimeSpan elapsedTime = new TimeSpan();
            bool bping = false;
            // An abort pending before a round ends the loop, and the step returns false.
            while (!AbortPending)
            {
                System.Net.NetworkInformation.PingReply   reply ;
                // Each round tries the primary address and then the second address, so a single
                // round can log two successes.
                if (Utils.Pinger.SendPing(ArpingAddress, Utils.Pinger.PingDestination.ME , out reply, null))
                {
                    int Ttl = reply.Options.Ttl;
      
                    logger.LogAction("Pinging address {0}", ArpingAddress);
                    logger.LogResult("Success, SUT is responding to ping. \n TTL = {0} \n Roundtrip Time = {1}", reply.Options.Ttl.ToString(),reply.RoundtripTime.ToString() );
                    bping = true;
                }

                if(Arping2ndInterfaceAddress != null)
                {
                    if (Utils.Pinger.SendPing(Arping2ndInterfaceAddress, Utils.Pinger.PingDestination.ME, out reply, null))
                    {
                        int Ttl = reply.Options.Ttl;
                        logger.LogAction("Pinging address {0}", Arping2ndInterfaceAddress);
                        logger.LogResult("Success, SUT is responding to ping. \n TTL = {0} \n Roundtrip Time = {1}", reply.Options.Ttl.ToString(), reply.RoundtripTime.ToString());
                        bping = true;
                    }
                }

                // Success breaks out before elapsedTime is refreshed, so PollingTime holds the
                // time measured at the previous failed round, or zero on a first-round success.
                if (bping) break;

                elapsedTime = (DateTime.Now - start);
                // E.g. a Timeout of 150000 ms with 250 ms intervals allows at most about 600
                // rounds, and fewer when the pings themselves take time.
                if ((Timeout.ToString() != 0.ToString()) && (elapsedTime.TotalMilliseconds >= Timeout))
                {
                    logger.LogActionAndResult("Polling Timeout", string.Format("SUT is not responding to ping (polling time {0})", elapsedTime.ToString()));
                    break;
                }
                // Cast to int milliseconds, so a fractional interval is truncated.
                this.Wait((int)PollingInterval);
            }
            PollingTime = elapsedTime;
            
            return bping;
        }
    }
}
