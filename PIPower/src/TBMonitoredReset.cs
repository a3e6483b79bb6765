/*
 * Resets the SUT by the selected method while two background threads watch it. One thread polls
 * the host OS ping, first waiting for it to stop answering and then for it to answer again. The
 * other keeps checking that the reported power state stays S0. Each thread writes to its own
 * RecordsLogger, and both are merged into the main log in finally. Exec passes only when the
 * reset, the ping sequence and the continuous S0 check all succeed and a final S0 check also
 * passes; any exception is logged and yields false.
 */
using System;
using System.Threading;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using PIGeneral;
using Power;
using PowerDataStructure;
using RemoteUtils;
using Utils;
using static Utils.Pinger;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "MonitoredReset", Description = "Restart the SUT and monitor the restart process")]
    public class TBMonitoredReset : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public PowerCommandType ResetType { get; set; }

        public double ResetDelay { get; set; }
        public double PingPollingInterval { get; set; }

        /// <summary>
        /// Default values: the ping is polled every 0.1, within a total ping budget of 300, in
        /// whatever units NegativePing and TBPing take.
        /// </summary>
        public TBMonitoredReset()
        {
            PingPollingInterval = 0.1;
            ResetDelay = 300;
        }

        /// <summary>
        /// The negative ping poll and then the positive one must both succeed. If the negative poll
        /// fails, the method returns false without starting the positive poll.
        /// </summary>
        private bool PollResetPings(IResultLogger logger)
        {
            // start polling for ping recording time elapsed
            logger.LogActionAndResult("Start polling for negative ping", "Success");
            DateTime start = DateTime.Now;
            using (NegativePing negativePing = new NegativePing()
            {
                PingDestination = PingDestination.HostOS,
                PollingInterval = PingPollingInterval,
                Timeout = ResetDelay
            })
            {
                negativePing.ConfigSystemBlock = ConfigMeEntity.SystemBlock;
                negativePing.ConfigMeBlock = ConfigMeEntity.MeBlock;

                int timeElapsed = (int)(DateTime.Now - start).TotalMilliseconds;
                if (!negativePing.Exec(ref logger))
                    return false;

                logger.LogActionAndResult("Finished polling for negative ping", "Success");
                logger.LogActionAndResult("Start polling for positive ping", "Success");
                // The positive poll gets ResetDelay minus timeElapsed as its budget.
                using (TBPing positivePing = new TBPing()
                {
                    PollingInterval = PingPollingInterval,
                    Timeout = ResetDelay - timeElapsed
                })
                {
                    positivePing.ConfigSystemBlock = ConfigMeEntity.SystemBlock;
                    positivePing.ConfigMeBlock = ConfigMeEntity.MeBlock;
                    if (!positivePing.Exec(ref logger))
                        return false;

                    logger.LogActionAndResult("Finished polling for positive ping", "Success");
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the system state in a loop with no wait between readings, until the caller sets
        /// breakLoop or a state other than S0 appears. The first non-S0 reading, or any exception
        /// from the provider, sets signalRes to false.
        /// </summary>
        public void PollingContinuousS0Signal(IResultLogger logger,  out bool signalRes, ref bool breakLoop)
        {
            try
            {
                // signalRes starts as true, so a stop requested before any non-S0 reading reports
                // success.
                signalRes = true;
                while (!breakLoop)
                {
                    SystemState state = PetsPowerProvider.CurrentProvider.GetSystemState();
                    if (state != SystemState.S0)
                    {
                        logger.LogActionAndResult("Polling Continuous S0 Signal", "Failure. System is in " + state.ToString());
                        signalRes = false;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                logger.LogActionAndResult("Polling Continuous S0 Signal", "Failure. " + exc.Message);
                signalRes = false;
            }
        }

        private bool PerformReset(ref IResultLogger logger)
        {
            // Only ApsM3Reset and WarmReset actually reset. ApsReset and any other value throw,
            // and the catch in Exec turns that into a logged false.
            switch (ResetType)
            {
                // ApsM3Reset returns true as soon as Reset returns, whereas WarmReset returns the
                // RCOPowerReset block's own result.
                case PowerCommandType.ApsM3Reset:
                    new RemotePowerManagment(ConfigMeEntity).Reset();
                    return true;
                case PowerCommandType.WarmReset:
                    RCOPowerReset tbRCO = new RCOPowerReset { ConfigMeBlock = ConfigMeEntity.MeBlock };
                    bool rvResult = tbRCO.Exec(ref logger);
                    tbRCO.Dispose();
                    return rvResult;
                case PowerCommandType.ApsReset:
                    throw new Exception("Monitored APS reset is currently not supported");
                default:
                    throw new Exception("Reset type must be specified");
            }
        }

        public bool Exec(ref IResultLogger logger)
        {
            RecordsLogger tmpLogger = new RecordsLogger();
            RecordsLogger signalLogger = new RecordsLogger();

            try
            {
                signalLogger = new RecordsLogger();
                bool breakLoop = false;
                bool signalRes = false;
                // breakLoop and signalRes are locals captured by the lambda, so passing them by
                // ref and out hands the thread the shared closure variables. Setting breakLoop
                // here is seen by the loop, and the value the thread writes to signalRes is read
                // here after Join.
                Thread threadSignal = new Thread(() => PollingContinuousS0Signal(signalLogger, out signalRes, ref breakLoop))
                {
                    IsBackground = true};

                tmpLogger = new RecordsLogger();
                bool pingRes = false;
                Thread threadPings = new Thread(() => pingRes = PollResetPings(tmpLogger))
                {
                    IsBackground = true};
                logger.LogActionAndResult("Start signal checks", "Success");
                // Both monitors start before the reset so that the ping drop and any state change
                // are caught.
                threadSignal.Start();
                logger.LogActionAndResult("Start ping checks", "Success");
                threadPings.Start();
                
                //perform reset
                logger.LogActionAndResult("Start reset through " + ResetType.ToString(), "Success");
                bool resetRes;
                try
                {
                    resetRes = PerformReset(ref logger);
                }
                catch
                {
                    // If the reset throws, the signal loop is told to stop and both threads are
                    // joined before rethrowing. The outer catch then logs the error, and finally
                    // merges the threads' records.
                    breakLoop = true;
                    threadPings.Join();
                    threadSignal.Join();
                    throw;
                }
                logger.LogActionAndResult("Reset command ended", resetRes ? "Success": "Failed");

                threadPings.Join();
                logger.LogActionAndResult("Ping flow checks ended", pingRes ? "Success" : "Failed");
                // The signal thread is still alive only if it has seen no non-S0 state. It is then
                // told to stop, and signalRes keeps its true value.
                if (threadSignal.IsAlive)  //if reset didn't stopped by the success of the test
                {
                    breakLoop = true;
                }

                threadSignal.Join();
                logger.LogActionAndResult("continuous S0 signal check ended", signalRes ? "Success" : "Failed");

                // Example: resetRes true, pingRes true and signalRes false give false, and the
                // short-circuit && below then skips the final S0 check.
                bool res = resetRes && pingRes && signalRes;

                TBCheckS0 checkS0 = new TBCheckS0();
                return res && checkS0.Exec(ref logger);
            }
            catch (Exception ex)
            {
                string errMsg = string.Format("Test Step Failed [{0}]",
                    ex.Message.Replace('{', '(').Replace('}', ')'));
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
            finally
            {
                logger.Merge(tmpLogger.Records);
                logger.Merge(signalLogger.Records);
            }
        }
    }
}
