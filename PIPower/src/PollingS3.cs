/*
 * Waits for the system to enter S3 and then checks that it stays there. The first loop polls the
 * power provider until S3 is seen, an abort is pending or Timeout milliseconds pass. The second
 * loop restarts the clock and polls again for ConsistancyInterval milliseconds, failing on the
 * first poll that no longer sees S3. PollingTime reports only the first phase.
 */
using System;
using System.ComponentModel;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Utils.Exceptions;
using log4net;
using Power;
using PowerDataStructure;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.DevicesData;

namespace PIPower
{
    /// <summary>
    /// Polling and waiting system to move to S3
    /// </summary>
    [TestBlock(Name = "PollingS3", Description = "Polling and waiting system to move to S3")]
    public class PollingS3 : StoppableTB, ITestBlock
    {

        //this is the time the user is willing to wait for the system to move into S3
        [StoppableTimeout]
        public double Timeout { get; set; }


        //the polling interval
        public double PollingInterval { get; set; }



        //this is the time the user is willing to wait to see if the system stays in s3 after the signal
        [StoppableTimeout]
        public double ConsistancyInterval { get; set; }


        /// <summary>
        /// Supplies the APS device whose provider type decides whether the manual polling interval
        /// applies.
        /// </summary>
        [ConfigMember]
        public DeviceBlock ConfigDeviceBlock { get; set; }

        private bool UpdatePollingIntervalNeeded(ApsDevice apsDevice)
        {
            return PowerProviderHelper.IsManualProvider(apsDevice.ProviderType);
        }
        const double DEFAULT_POLLING_INTERVAL = 250;

        /// <summary>
        /// Default consistency window in milliseconds, applied by the constructor.
        /// </summary>
        double _dfltConsistanceInterval = 5000;
        private const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000;

        public PollingS3()
        {

            ConsistancyInterval = _dfltConsistanceInterval;
        }

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PollingS3));

        //this is the time it actually took to move to S3
        public TimeSpan PollingTime { get; set; }
        /// <summary>
        /// Exec the function, the logic of the polling
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {

            // The manual-provider override comes before the zero check, so a manual device keeps
            // 2000.
            if (UpdatePollingIntervalNeeded(ConfigDeviceBlock.Aps))
            {
                PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
            }

            bool sys3 = false;

            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DEFAULT_POLLING_INTERVAL : PollingInterval;
            //Add the initial state of the test step
            logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
            logger.LogActionAndResult("Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval / Const.SECOND));
            logger.LogAction("Start Polling");
            DateTime startTime = DateTime.Now;
            TimeSpan pollingTime = new TimeSpan();

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Start Polling"); }

            // Timeout is in milliseconds; a value of 0 allows one poll, and a negative value never
            // expires.
            while (!sys3 && !AbortPending)
            {
                if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Polling"); }

                sys3 = PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S3);

                if (_debugLog.IsDebugEnabled) { _debugLog.DebugFormat("Got {0}", sys3.ToString()); }

                pollingTime = DateTime.Now - startTime;

                if (Timeout.ToString() == 0.ToString() || sys3)
                {
                    break;
                }
                else if ((Timeout >= 0) && (pollingTime.TotalMilliseconds >= Timeout))
                {
                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Polling Timeout"); }

                    sys3 = false;
                    logger.LogResult("Polling Timeout!");
                    return sys3;
                }
            }

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done Polling"); }

            // Reached on an abort, or when a Timeout of 0 allowed one poll that did not see S3.
            if (!sys3)
            {
                logger.LogResult("SUT is not in S3");
                return false;
            }
            // Saved because pollingTime is reused to time the consistency phase.
            TimeSpan s3PollingTime = pollingTime;

            logger.LogResult("Done, SUT is in S3. Polling time {0}", pollingTime.ToString());
            logger.LogActionAndResult("Start checking consistency staying in S3 for ", string.Format("{0} seconds", ConsistancyInterval / Const.SECOND));
            startTime = DateTime.Now;
            // Seeded true so the consistency loop can run. If ConsistancyInterval is 0 or less,
            // the loop is skipped and S3 is accepted without a second look.
            sys3 = true;

            // For example, with 5000 the check passes at the first poll made at or after 5000 ms
            // that still sees S3, and fails on any earlier poll that does not.
            while (sys3 && (ConsistancyInterval > 0 && !AbortPending))
            {
                sys3 = PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S3);
                pollingTime = DateTime.Now - startTime;

                if (sys3 && (pollingTime.TotalMilliseconds >= ConsistancyInterval))
                {
                    break;
                }
                else if (!sys3)
                {
                    if (_debugLog.IsDebugEnabled) { _debugLog.Debug(string.Format("Consistency Error: SUT didn't stay in S3 for {0} seconds", ConsistancyInterval / Const.SECOND)); }
                    logger.LogActionAndResult("Consistency Error: SUT didn't stay in S3 for", string.Format("{0} seconds", ConsistancyInterval / Const.SECOND));
                    return false;
                }
            }

            if (_debugLog.IsDebugEnabled) { _debugLog.Debug("Done checking for consistency timeout"); }

            // An abort during the consistency window counts as a failure, even though S3 had been
            // seen.
            if (AbortPending)
            {
                logger.LogResult("Polling stopped before S3 was held for {0} seconds", ConsistancyInterval / Const.SECOND);
                return false;
            }

            // This is the consistency phase's elapsed time, not the time it took to reach S3.
            logger.LogActionAndResult("Done, SUT stays in S3 for", pollingTime.ToString());

            // Only the time to reach S3 is exposed to later steps.
            PollingTime = s3PollingTime;
            return sys3;
            
        }


    }
}
