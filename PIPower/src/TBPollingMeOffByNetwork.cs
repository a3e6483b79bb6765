/*
 * Waits for the ME to stop answering WS-MAN. After choosing an address and filling in default
 * timing, it repeatedly waits PollingInterval and then tries to read the AMT general settings
 * instance. The first failed read counts as success, while running past Timeout or a pending abort
 * ends the loop with false. The elapsed time at the last timeout check is stored in PollingTime.
 */
using System;
using Amt;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "PollingMeOffByNetwork", Description = "Polling and Waiting for ME to not respond to a WS-MAN command")]
    public class TBPollingMeOffByNetwork : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        //alternative address for the SUT (overrides the configuration file)
        public string OtherAddress { get; set; }

        public bool UseWirelessAddress { get; set; }

        [StoppableTimeout]
        public double Timeout { get; set; }  //[milisec]
        public double PollingInterval { get; set; } //[milisec]
        /// <summary>
        /// Set by Exec to the time measured at the last timeout check; it stays zero if the very
        /// first read already fails.
        /// </summary>
        public TimeSpan PollingTime { get; set; }

        /// <summary>
        /// Used when PollingInterval is 0, giving one attempt every 250 ms.
        /// </summary>
        const double DefaultPollingInterval = 250; // [msec]
        /// <summary>
        /// 5 * 60 * 1000 = 300000 ms, used when Timeout is 0.
        /// </summary>
        const double DefaultTimeout = 5 * 60 * 1000; // [msec] = 5[min]

        enum ResultID
        {
            MEVersion,
            PollingTime
        }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // if address is not given in the parameters, use the address in the configuration file
                string address = string.Empty;

                // Address priority: the wireless address when UseWirelessAddress is set, where a
                // missing address fails the step. Otherwise a non-empty OtherAddress, trimmed, is
                // used, and failing that the default network address or an empty string.
                if (UseWirelessAddress)
                {
                    NetworkDetails networksDetails = ConfigMeBlock.Networks.Wireless;

                    if (networksDetails == null || String.IsNullOrEmpty(networksDetails.Address) == true)
                    {
                        logger.LogActionAndResult("Using wireless address", "Wireless address is empty");
                        return false;
                    }

                    logger.LogActionAndResult("Using Wireless Address", networksDetails.Address);
                    address = networksDetails.Address;
                }
                else if (!string.IsNullOrEmpty(OtherAddress))
                {
                    logger.LogActionAndResult("Using Other Address for SUT", OtherAddress);
                    address = OtherAddress.Trim();
                }
                else
                {
                    address = ConfigMeBlock.Networks.Default?.Address ?? string.Empty;
                }

                //Default timeout and polling values
                PollingInterval = (PollingInterval.ToString() == 0.ToString()) ? DefaultPollingInterval : PollingInterval;
                // Zero is detected by comparing string forms: 0.0 formats as "0", the same as
                // 0.ToString(), so an unset value takes the default; for example, a Timeout of 0
                // becomes 300000.
                Timeout = (Timeout.ToString() == 0.ToString()) ? DefaultTimeout : Timeout;

                logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
                logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));

                logger.LogAction("Check if ME is Off");

                //Calculate timeout
                DateTime start = DateTime.Now;
                TimeSpan dtSpan = default(TimeSpan);
                bool res = false;

                //send a Ws-man command and catch the exception if ME is not responding
                IWsmanConnection connection = ConfigMeBlock.GetWsmanConnection(address, UseWirelessAddress);
                    
                while (!StoppableTB.AbortPending)
                {
                    // The wait comes before each attempt, so the first query is sent only after
                    // one full interval.
                    base.Wait((int)(PollingInterval), false);

                    try
                    {
                        // Any exception from the query is taken to mean the ME is off; the
                        // specific exception is not examined.
                        connection.NewReference(CimClassesUtils.GetQueryString("AMT_GeneralSettings", 
                            "InstanceID='Intel(r) AMT: General Settings'")).Get();
                    }
                    catch
                    {
                        //ME does not respond - test passes
                        logger.LogResult("Success. ME is Off");
                        res = true;
                        break;
                    }
                    //timeout passed, test fails
                    dtSpan = DateTime.Now - start;                        
                    // After the defaults above, Timeout is no longer zero, so this compares
                    // elapsed ms with Timeout. For example, with 250 ms intervals and 300000 ms,
                    // at most about 1200 attempts run before the step fails.
                    if (!(Timeout.ToString() == 0.ToString()) && dtSpan.TotalMilliseconds >= Timeout)
                    {
                        
                        res = false;
                        logger.LogResult("Polling Timeout!, polling time {0}", dtSpan.ToString());
                        break;
                    }
                }
                //write polling time
                PollingTime = dtSpan;

                return res;
            }
            catch (Exception ex)
            {
                // Braces become parentheses so the text can pass through the logger's
                // format-string calls.
                string errMsg = string.Format("Test Step Failed [{0}]",
                                    ex.Message.Replace('{', '(').Replace('}', ')'));
                if (logger.WaitingAction)
                {
                    logger.LogResult(errMsg);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step",errMsg);
                }
                return false;
            }
        }
    }
}
