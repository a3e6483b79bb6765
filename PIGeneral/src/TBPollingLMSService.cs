/*
 * Waits for the ME interface driver and the LMS service through TBWaitForDriversAndServices. It
 * then polls the local LMS over WS-MAN with a CIM_SoftwareIdentity query until one query succeeds,
 * the elapsed time reaches Timeout, or an abort is pending. Timeout and PollingInterval are in
 * milliseconds and are replaced by defaults when zero. The clock starts before the driver wait,
 * which gets the same Timeout, so time spent there counts against the polling budget.
 */
using System;
using Intel.PeTS.TDK;
using System.ServiceProcess;
using Intel.Management.Wsman;
using Amt;
using ConfigMe.DataStructure.Entiteis;
using System.Runtime.ExceptionServices;

namespace PIGeneral
{
    /// <summary>
    /// Check whether the LMS is in Ready state
    /// </summary>
    [TestBlockAttribute(
        Name = "PollingLMSService",
        Description = "Wait until the LMS be available, running and respond to WS-MAN"
    )]
    public class TBPollingLMSService : StoppableTB, ITestBlock
    {
        #region propertise 

        private const string ME_DRIVER = "Intel(R) Management Engine Interface";
        private const string LMS_SERVICE = "lms";
        /// <summary>
        /// 240000 ms is logged as 240 seconds and the 30000 ms interval as 30 seconds.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 240000;
        private const int DEFAULT_POLLING_INTERVAL = 30000;
        private const string ME_IP = "127.0.0.1";

        [StoppableTimeout]
        public double Timeout { get; set; }

        public double PollingInterval { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        #endregion

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            // Only an exact zero becomes the default; a negative Timeout is kept and later skips
            // the timeout check, so polling then ends only on success or abort.
            if (Timeout.ToString() == 0.ToString())
            {
                Timeout = DEFAULT_TIMEOUT;
            }

            if (PollingInterval.ToString() == 0.ToString())
            {
                PollingInterval = DEFAULT_POLLING_INTERVAL;
            }

            //log timeout and polling time
            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / 1000));
            logger.LogActionAndResult("Polling interval time for sending WS-MAN command (time to wait before each try)", string.Format("{0} seconds", PollingInterval / 1000));

            //save start time and dotnet timeout
            DateTime startTime = DateTime.Now;
            TimeSpan span;

            try
            {
                using (TBWaitForDriversAndServices TBWaitForDriversAndServices = new TBWaitForDriversAndServices())
                {
                    TBWaitForDriversAndServices.Drivers = ME_DRIVER;
                    TBWaitForDriversAndServices.Services = LMS_SERVICE;
                    TBWaitForDriversAndServices.Timeout = Timeout;

                    // A false result returns at once, before any WS-MAN attempt is made.
                    bool result = TBWaitForDriversAndServices.Exec(ref logger);

                    if (result == false)
                    {
                        //something went wrong. fail the test
                        return false;
                    }
                }

                logger.LogAction("Waiting until WS-MAN responds");
                // AbortPending comes from StoppableTB; once it is true the loop ends and the lines
                // after it run.
                while (AbortPending == false)
                {
                    // connect to LMS through WS-MAN
                    IWsmanConnection connect = ConfigMeEntity.MeBlock.GetWsmanConnection(ME_IP);
                    try
                    {
                        // Query for version, any will do
                        var cim = connect.NewReference(CimClassesUtils.GetQueryString(CimClassesUtils.CIM_SoftwareIdentity, "InstanceID='AMT FW Core Version'"));
                        cim.Get();
                        connect.Close();

                        //wsman connection established. it's not a comm problem.
                        break;
                    }
                    catch
                    {
                        connect.Close();
                        // Sleeps only after a failed query, so a success breaks out at once.
                        Wait((int)PollingInterval);
                    }

                    span = DateTime.Now - startTime;
                    // Checked after each failed attempt. With 240000 and 30000 and an instant
                    // driver wait, the eighth failure plus its wait brings the span to about 240 s
                    // and returns false.
                    if (Timeout >= 0)
                    {
                        if (span.TotalMilliseconds >= Timeout)
                        {
                            // Logs the measured elapsed span, not the configured Timeout.
                            logger.LogResult(string.Format("Failed-Polling Timeout! (timeout: {0}) ", span.ToString()));

                            return false;
                        }
                    }
                }

                logger.LogResult("Done, LMS is running and responded to WS-MAN");

                return true;
            }

            catch (Exception e)
            {
                // Rethrowing keeps only the message.
                throw new Exception(e.Message);
            }
        }
    }
}
