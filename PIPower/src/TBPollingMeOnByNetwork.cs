/*
 * Checks that the ME answers over the network by opening a WS-Management connection again and
 * again and reading one CIM software-identity instance, until a read succeeds, the timeout passes
 * or the block is aborted. Exec first picks the target address from the wireless entry, from
 * OtherAddress or from the default network entry, and replaces a zero PollingInterval or Timeout
 * with its default. Then it loops: wait, connect, query, close. The elapsed time goes into
 * PollingTime, and the return value tells whether a reply arrived.
 */
using System;
using System.Threading;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Utils.ResultsLog;
using Net = System.Net;

namespace PIPower
{
    [TestBlock(Name = "PollingMeOnByNetwork", Description = "Polling and Waiting for ME to respond to a WS-MAN command")]
    public class TBPollingMeOnByNetwork : StoppableTB, ITestBlock
    {
        #region Externals

        #region Members

        [ConfigMember()]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember()]
        public SystemBlock ConfigSystemBlock { get; set; }

        public string OtherAddress { get; set; }

        public bool UseWirelessAddress { get; set; }

        const double DEFAULT_POLLING_INTERVAL = 250;//ms

        PowerPackage _currentPowerPackage = PowerPackage.G0;
        PowerPackage _inputPowerPackage = PowerPackage.G0;
        /// <summary>
        /// Used when Timeout is zero: 300000 ms, so polling gives up after five minutes of failed
        /// attempts.
        /// </summary>
        const double DEFAULT_TIMEOUT = 300000; //300 seconds  or 5 Minutes;

        public PowerPackage CurrentPowerPackage
        {
            get { return _currentPowerPackage; }
            set { _currentPowerPackage = value; }
        }
        public PowerPackage InputPowerPackage
        {
            get { return _inputPowerPackage; }
            set { _inputPowerPackage = value; }
        }
        private enum ResultID
        {
            MEVersion, PollingTime
        }

        /// <summary>
        /// In milliseconds, since it is compared with elapsed TotalMilliseconds; Exec replaces a
        /// zero value with DEFAULT_TIMEOUT.
        /// </summary>
        [StoppableTimeout()]
        public double Timeout { get; set; }
        public double PollingInterval { get; set; }
        /// <summary>
        /// Set after the loop to the time from the start to success, to the timeout, or to the last
        /// failed attempt before an abort; zero if aborted before any attempt.
        /// </summary>
        public TimeSpan PollingTime { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                string address;
                // Wireless mode returns false without polling when no wireless address is
                // configured.
                if (UseWirelessAddress)
                {
                    NetworkDetails wl = ConfigMeEntity.MeBlock.Networks.Wireless;
                    if (wl == null || string.IsNullOrEmpty(wl.Address))
                    {
                        logger.LogActionAndResult("Using WLan address", "Wireless address is empty");

                        return false;
                    }
                    logger.LogActionAndResult("Using WLan Address for SUT", wl.Address);
                    address = wl.Address;
                }
                else
                {
                    // A non-empty OtherAddress overrides the configured networks; it is logged as
                    // given but trimmed before use, so surrounding spaces do not reach the
                    // connection.
                    if (!string.IsNullOrEmpty(OtherAddress))
                    {
                        logger.LogActionAndResult("Using Other Address for SUT", OtherAddress);
                        address = OtherAddress.Trim();
                    }
                    else
                    {
                        NetworkDetails defalut = ConfigMeEntity.MeBlock.Networks.Default;
                        // If Default is null, address stays null and is passed on unchanged; any
                        // resulting connection failure is caught inside the loop and retried until
                        // the timeout.
                        address = defalut?.Address;
                        if (defalut != null && defalut.NetworkInterface == NetworkInterface.WLAN)
                        {
                            logger.LogActionAndResult("Using WLan Address for SUT", address);
                        }
                        else
                        {
                            logger.LogActionAndResult("Using Lan Address for SUT", address);
                        }
                    }
                }

                // A zero interval, tested by comparing string forms, becomes
                // DEFAULT_POLLING_INTERVAL; for example 0 gives 250 ms between attempts, while
                // 1000 is kept.
                PollingInterval = PollingInterval.ToString() == 0.ToString() ? DEFAULT_POLLING_INTERVAL : PollingInterval;
                Timeout = Timeout.ToString() == 0.ToString() ? DEFAULT_TIMEOUT : Timeout;

                logger.LogActionAndResult("Polling ME On By Network Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
                logger.LogActionAndResult("Polling ME On By Network Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));


                logger.LogAction("Checking if ME is up and AMT is configured");

                var startPollingTime = DateTime.Now;
                TimeSpan diff = default(TimeSpan);
                var successPolling = false;
                while (!AbortPending)
                {
                    // A fresh connection object is created on each pass, so the catch block always
                    // has an object to Close, even when GetWsmanConnection throws before
                    // assigning.
                    IWsmanConnection wsman = new WsmanConnection();
                    try
                    {

                        // The wait comes before the attempt, so even the first query is sent one
                        // interval after polling starts.
                        Wait((int)PollingInterval);
                        wsman = ConfigMeEntity.MeBlock.GetWsmanConnection(address, UseWirelessAddress);
                        // Any successful Get counts as proof that the ME is up; the returned
                        // instance is discarded.
                        wsman.NewReference(CimClassesUtils.GetQueryString(CimClassesUtils.CIM_SOFTWARE_IDENTITY_NAME, CimClassesUtils.CIM_SOFTWARE_IDENTITY_CORE_VERSION_KEY)).Get();

                        logger.LogResult("Success! ME is alive and responding, closing connection now.");
                        wsman.Close();
                        logger.LogActionAndResult("Connection closed", "Success");
                        diff = DateTime.Now - startPollingTime;
                        successPolling = true;
                        break;
                    }
                    catch (Exception)
                    {
                        wsman.Close();
                    }
                    diff = DateTime.Now - startPollingTime;
                    // Checked only after a failed attempt; with a 250 ms interval and a 300000 ms
                    // timeout, at most about 1200 attempts run.
                    if (Timeout.ToString() != 0.ToString() && diff.TotalMilliseconds >= Timeout)
                    {
                        successPolling = false;
                        logger.LogResult("Failed-Polling Timeout! (timeout: {0}) ", diff.ToString());
                        break;
                    }
                }
                PollingTime = diff;
                return successPolling;
            }
            catch (Exception ex)
            {
                // Braces in the exception text become parentheses so the message is not read as
                // composite-format placeholders, since LogResult is also called with format
                // arguments in this file.
                var errorString = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                if (logger.WaitingAction)
                {
                    logger.LogResult(errorString);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", errorString);
                }
                return false;
            }
        }

        #endregion

        #endregion
    }
}
