/*
 * Polls the engine over WS-Management until it answers with its firmware core and build versions.
 * Exec first picks the address, then fills in a default polling interval and timeout when they are
 * zero. It then loops: wait, connect directly or through CIRA, query CIM_SoftwareIdentity, and
 * stop on the first query that completes. It returns true only on that success. A timeout, an
 * abort request, or an error outside the loop returns false.
 */
using Amt;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "GetAmtCoreVersion",
               Description = "Polling and Waiting for Amt Core Version using WS-MAN command")]
    public class TBGetAmtCoreVersion : StoppableTB, ITestBlock
    {
        #region Constants
        /// <summary>
        /// Both defaults are in milliseconds: 250 ms between attempts and 300000 ms overall, shown
        /// in the log as 300 seconds.
        /// </summary>
        private const int DEFAULT_POLLING_INTERVAL = 250; // ms
        private const int DEFAULT_TIMEOUT = 300000;      // ms

        /// <summary>
        /// InstanceID values of the two CIM_SoftwareIdentity entries whose VersionString is kept.
        /// </summary>
        private const string AMT_STRING = "AMT FW Core Version";
        private const string BUILD_STRING = "Build Number";
        #endregion

        #region Config Members
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }        
        #endregion

        /// <summary>
        /// Used instead of the default LAN address when it is set and UseWirelessAddress is false.
        /// It is trimmed before use.
        /// </summary>
        public string OtherAddress { get; set; }

        #region Properties
        public bool UseWirelessAddress { get; set; }
        public string ProxyAddress { get; set; }
        public string ProxyPort { get; set; }
        public string ProxyUsername { get; set; }
        public string ProxyPassword { get; set; }
        public bool CiraEnabled { get; set; }
        [StoppableTimeout]
        public double Timeout { get; set; }
        public double PollingInterval { get; set; }

        #endregion

        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            #region ### Step 1 ### Initialization

            try
            {
                string networkAddress;

                #region ### The address to be used

                // Address precedence: wireless first, which fails the step if missing, then
                // OtherAddress, then the default network address, which may end up null.
                if (UseWirelessAddress)
                {
                    NetworkDetails Wireless = ConfigMeEntity.MeBlock.Networks.Wireless;
                    if (Wireless == null || String.IsNullOrEmpty(Wireless.Address))
                    {
                        logger.LogActionAndResult("Using wireless address", "No Wireless address is provided");
                        return false;
                    }

                    networkAddress = Wireless.Address;

                    logger.LogActionAndResult("Using Wireless Address", networkAddress);
                }
                else if (!String.IsNullOrEmpty(OtherAddress))
                {
                    networkAddress = OtherAddress.Trim();
                    logger.LogActionAndResult("Using Other Address of SUT", networkAddress);

                }
                else
                {
                    networkAddress = ConfigMeEntity?.MeBlock?.Networks?.Default?.Address;
                    logger.LogActionAndResult("Using LAN Address of SUT", networkAddress);
                }
                #endregion

                // A value whose text is "0" counts as unset and gets the default, so 0 means the
                // default rather than no wait or no timeout.
                PollingInterval = PollingInterval.ToString() == ((0).ToString()) ? DEFAULT_POLLING_INTERVAL : PollingInterval;
                Timeout = Timeout.ToString() == ((0).ToString()) ? DEFAULT_TIMEOUT : Timeout;

                logger.LogActionAndResult("Timeout", String.Format("{0} seconds", Timeout / 1000));
                logger.LogActionAndResult("Polling Amt core version Interval (time to wait before each try)", String.Format("{0} seconds", PollingInterval / 1000));

                String AMT_CORE_Version = String.Empty;
                String AMT_BUILD_Version = String.Empty;

                logger.LogAction("Checking if ME is up");

                DateTime start = DateTime.Now;
                // start is taken once, so the timeout covers all attempts, including each polling
                // wait.
                TimeSpan timeout = new TimeSpan();
                Boolean isPowerChanged = false;

                #endregion

                #region ### Step 2 ### Get Amt Core Version
                while (!AbortPending)
                {
                    // Gives the Close in the catch block an object to close when the exception
                    // comes before a real connection is assigned.
                    IWsmanConnection amtWsmanClient = new WsmanConnection();
                    try
                    {
                        // The wait also comes before the first attempt, so even a ready engine is
                        // queried only after one polling interval.
                        Wait((int)PollingInterval, false); // Waits Polling Interval
                        #region Polling Amt Core Version

                        if (CiraEnabled)
                        {
                            amtWsmanClient = ConfigMeEntity.MeBlock.GetWsmanConnectionCira(ProxyUsername, ProxyPassword, ProxyAddress, ProxyPort, CiraEnabled, networkAddress);
                        }
                        else
                        {
                            amtWsmanClient = ConfigMeEntity.MeBlock.GetWsmanConnection(networkAddress);
                        }

                        // The query has no filter, and entries other than the core and build
                        // versions are ignored. If either entry is missing, its part of the logged
                        // version stays empty but the attempt still counts as a success.
                        foreach (IWsmanItem softwareIdentity in amtWsmanClient.ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.CIM_SoftwareIdentity)))
                        {
                            String InstanceIDTemp = softwareIdentity.Object.GetProperty("InstanceID").ToString();
                            String VersionTemp = softwareIdentity.Object.GetProperty("VersionString").ToString();

                            if (InstanceIDTemp.Equals(AMT_STRING))
                            {
                                AMT_CORE_Version = VersionTemp;
                            }
                            else if (InstanceIDTemp.Equals(BUILD_STRING))
                            {
                                AMT_BUILD_Version = VersionTemp;
                            }
                        }

                        amtWsmanClient.Close();

                        logger.LogResult(String.Format("Success. ME is Up and AMT core version is: {0}.{1}", AMT_CORE_Version, AMT_BUILD_Version));
                        isPowerChanged = true;
                        break;
                        #endregion
                    }
                    catch (Exception)
                    {
                        amtWsmanClient.Close();
                    }

                    timeout = DateTime.Now - start;

                    // Example: with the default 300000 ms, the loop stops after the first failed
                    // attempt that ends 300 seconds or more after start.
                    if (Timeout.ToString() != ((0).ToString()) && timeout.TotalMilliseconds >= Timeout)
                    {
                        isPowerChanged = false;
                        logger.LogResult("Failed-Polling Timeout! (timeout: {0}) ", timeout.ToString());
                        break;
                    }
                }
                #endregion

                return isPowerChanged;
            }
            catch (Exception ex)
            {
                // Braces in the exception text are turned into parentheses before it reaches the
                // logger, whose methods take format strings elsewhere in this code.
                string errorMessage = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                // If the "Checking if ME is up" action is still open, the error completes it;
                // otherwise a new action and result pair is logged.
                if (logger.WaitingAction)
                {
                    logger.LogResult(errorMessage);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", errorMessage);
                }

                return false;
            }
        }


        #endregion

    }
}
