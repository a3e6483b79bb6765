/*
 * Triggers a remote power cycle through AMT while a background thread watches the system leave and
 * re-enter power states. Exec first requires the SUT to be in S0. It then starts MonitorPowerCycle
 * on a thread with its own RecordsLogger, runs RunPowerCycle on the calling thread, joins the
 * monitor and returns the monitor's verdict. The monitor polls S5 and then S0, in that order, both
 * drawing on one Timeout budget, and its records are merged into the main logger in the finally
 * block.
 */
using System;
using System.Threading;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "MonitoredRCOPowerCycle", Description = "Performs RCO power cycle and verify power state signals")]
    class TBMonitoredRCOPowerCycle : StoppableTB, ITestBlock
    {

        /// <summary>
        /// Overall budget handed to the S5 poller and then the S0 poller, each time minus the time
        /// already elapsed; it is marked StoppableTimeout for the base class.
        /// </summary>
        [StoppableTimeout]
        public double Timeout { get; set; }
        /// <summary>
        /// Applies only to the S0 poll; the S5 poll always uses a fixed interval of 1.
        /// </summary>
        public double PollingInterval { get; set; }
        public bool SkipMeChecks { get; set; }
        public bool SkipLocalAgent { get; set; }
        public bool SkipPingHostOs { get; set; }
        /// <summary>
        /// Chooses between the default and the wireless ME connection for the power-cycle command,
        /// and is also passed on to the S0 poller.
        /// </summary>
        public bool UseWirelessAddress { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        private bool RunPowerCycle(ref IResultLogger logger)
        {
            try
            {
                ConnectionInfoEX connectionEx;
                connectionEx = default(ConnectionInfoEX);
                // Builds the AMT connection from the ME block, using either the default or the
                // wireless connection.
                if (!UseWirelessAddress)
                {
                    connectionEx = ConfigMeBlock.GetConnectionEx();
                }
                else 
                {
                    connectionEx = ConfigMeBlock.GetConnectionWithWirelessEx(true);
                }
                
                // The AMT instance is disposed right after the power-cycle request, so success
                // here means the command was sent, not that the cycle finished.
                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(connectionEx))
                {
                    logger.LogAction("Performing Remote Control - Power Cycle");
                    amtInstance.Power.PowerCycle();
                    logger.LogResult("Success");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Braces in the exception text become parentheses so the message can pass through
                // the logger's format-string calls without being read as placeholders.
                string errMsg = string.Format("Test Step Failed [{0}]",
                    ex.Message.Replace('{', '(').Replace('}', ')'));
                // WaitingAction tells whether an action is still open and awaiting its result. If
                // so, only the result is logged; otherwise a full action-and-result pair is
                // written.
                if (logger.WaitingAction)
                {
                    logger.LogResult(errMsg);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", errMsg);
                }
                return false;
            }
        }

        private bool MonitorPowerCycle(Utils.ResultsLog.IResultLogger logger)
        {
            //start MonitorRCOPowerCyle
            logger.LogActionAndResult("Check S5 Signal", "Start Polling S5");
            // Both pollers subtract the time elapsed since this point from Timeout, so the S0 poll
            // gets only what the S5 poll left. For example, a Timeout of 60000 with an S5 poll
            // lasting 20000 leaves about 40000 for S0.
            DateTime pollingS5StartTime = DateTime.Now;
            using (PollingS5 objPollingS5 = new PollingS5()
                {
                    Timeout = Timeout - (DateTime.Now - pollingS5StartTime).TotalMilliseconds, 
                    PollingInterval = 1,
                    ConfigDeviceBlock = this.ConfigSystemEntity.DeviceBlock,
                    ConfigSystemBlock = this.ConfigSystemEntity.SystemBlock
                })
            {
                // A failed S5 poll ends monitoring before S0 is polled.
                if (objPollingS5.Exec(ref logger) == false)
                {
                    logger.LogActionAndResult("Polling S5", "Failed");
                    return false;
                }
            }
            logger.LogActionAndResult("Check S0 Signal", "Start Polling S0");
            using (PollingS0 objPollingS0 = new PollingS0()
                                                {
                                                    Timeout = Timeout - (DateTime.Now - pollingS5StartTime).TotalMilliseconds,
                                                    PollingInterval = PollingInterval,
                                                    SkipLocalAgent = SkipLocalAgent,
                                                    SkipMeChecks = SkipMeChecks,
                                                    SkipPingHostOs = SkipPingHostOs,
                                                    ConfigSystemEntity = this.ConfigSystemEntity,
                                                    UseWirelessAddress = this.UseWirelessAddress
                                                })
            {
                if (objPollingS0.Exec(ref logger) == false)
                {
                    logger.LogActionAndResult("Polling S0", "Failed");
                    return false;
                }
            }
            return true;
        }

        public bool Exec(ref IResultLogger logger)
        {
            bool monitorRes;
            ParameterInfo paramInfo = new ParameterInfo();
            RecordsLogger monitorLogger = new RecordsLogger();

            try
            {
                DateTime startTime = DateTime.Now;
                // The SUT must be in S0 before the cycle starts; otherwise nothing is started and
                // false is returned.
                TBCheckS0 objCheckS0 = new TBCheckS0();
                if (objCheckS0.Exec(ref logger) == false)
                {
                    logger.LogActionAndResult("Verify the SUT is in S0", "Failed");
                    return false;
                }

                monitorLogger = new RecordsLogger();
                monitorRes = false;
                // monitorRes is captured by the lambda and written on the monitor thread. It is
                // read only after Join, so it holds the final value. IsBackground lets the process
                // exit even while the thread is still running.
                Thread thrMonitor = new Thread(() =>
                {
                    monitorRes = MonitorPowerCycle(monitorLogger);
                })
                                    {
                                        IsBackground = true
                                    };
                logger.LogActionAndResult("Start Monitoring Power Cycle", "Success");
                // The monitor starts before the power-cycle command so the drop to S5 is not
                // missed.
                thrMonitor.Start();

                logger.LogActionAndResult("RCO Power Cycle", "Start performing RCO Power Cycle");
                // The step's outcome is decided by the monitor thread, not by this call.
                RunPowerCycle(ref logger);
                logger.LogActionAndResult("RCO Power Cycle Ended", "Success");
                
                // Blocks until both polls have finished or one of them has failed.
                thrMonitor.Join();
                logger.LogActionAndResult("Monitoring Power Cycle ended", monitorRes ? "Success" : "Failed");

                return monitorRes ;
            }			
            finally
            {
                // Merges the monitor thread's records into the main log whether Exec returns or
                // throws. Exceptions are not caught in this method, so they propagate after the
                // merge.
                logger.Merge(monitorLogger.Records);                
            }

        }
    }
}
