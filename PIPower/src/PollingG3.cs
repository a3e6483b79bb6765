/*
 * Repeatedly asks the current power provider whether the system under test is in G3 until it is,
 * an abort is requested or Timeout elapses. Timeout and PollingInterval are milliseconds; a manual
 * provider gets a 2000 ms interval and an unset interval becomes 250 ms. On failure the firmware
 * status is logged, and on success the elapsed time is stored in PollingTime.
 */
using System;
using System.Threading;
using log4net;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.DevicesData;
using Power;
using PowerDataStructure;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "PollingG3", Description = "Polling and waiting system to move to G3")]
    public class PollingG3 : StoppableTB, ITestBlock
    {
        const double DEFAULT_POLLING_INTERVAL = 250;
        const double DEFAULT_MANUAL_POLLING_INTERVAL = 2000;
        static readonly ILog _debugLog = LogManager.GetLogger(typeof (PollingG3));

        [StoppableTimeout]
        public double Timeout { get; set; }

        public double PollingInterval { get; set; }

        private bool UpdatePollingIntervalNeeded(ApsDevice apsDevice)
        {
            return PowerProviderHelper.IsManualProvider(apsDevice.ProviderType);
        }

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

        public TimeSpan PollingTime { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The manual interval is set before the zero check, so it wins over both a
                // configured value and the 250 ms default.
                if (UpdatePollingIntervalNeeded(ConfigSystemEntity.DeviceBlock.Aps))
                {
                    PollingInterval = DEFAULT_MANUAL_POLLING_INTERVAL;
                }

                bool result = false;
                // Zero is detected by comparing string forms; an interval of 0 becomes 250 ms.
                PollingInterval = PollingInterval.ToString() == 0.ToString() ? DEFAULT_POLLING_INTERVAL : PollingInterval;
                logger.LogActionAndResult("G3 Timeout", string.Format("{0} seconds", Timeout/Const.SECOND));
                logger.LogActionAndResult("G3 Polling Interval (time to wait before each try)", string.Format("{0} seconds", PollingInterval/Const.SECOND));
                logger.LogAction("Start Polling");
                DateTime start = DateTime.Now;
                TimeSpan pollingTime = default(TimeSpan);

                if(_debugLog.IsDebugEnabled)
                    _debugLog.Debug("Start Polling");

                while (result == false && !AbortPending)
                {
                    if(_debugLog.IsDebugEnabled)
                        _debugLog.Debug("Polling");

                    result = PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.G3);

                    if(_debugLog.IsDebugEnabled)
                        _debugLog.DebugFormat("Got {0}", result.ToString());

                    pollingTime = DateTime.Now - start;
                    // A Timeout of 0 means a single check: the loop exits after the first query
                    // whether or not the system is in G3, and a miss is then reported by the
                    // !result block below.
                    if (Timeout.ToString() == 0.ToString() || result)
                        break;

                    // A negative Timeout skips this test, so polling goes on until G3 is seen or
                    // an abort is requested. Example: Timeout 10000 with interval 250 allows at
                    // most about 40 queries before the timeout result.
                    if (Timeout >= 0 && pollingTime.TotalMilliseconds >= Timeout)
                    {
                        if(_debugLog.IsDebugEnabled)
                            _debugLog.Debug("Polling Timeout");

                        result = false;
                        logger.LogResult("Failed-Polling Timeout!");
                        if (!result)
                        {
                            FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false);
                        }

                        return result;
                    }

                    Thread.Sleep(TimeSpan.FromMilliseconds(PollingInterval));
                }

                if(_debugLog.IsDebugEnabled)
                    _debugLog.Debug("Done Polling");

                // Reached on an abort request or on a failed single check with Timeout 0.
                if (!result)
                {
                    logger.LogResult("Polling stopped, SUT is not in G3");
                    FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false);
                    return false;
                }

                logger.LogResult("Done, SUT is in G3. Polling time {0}", pollingTime.ToString());
                // PollingTime is only updated on success.
                PollingTime = pollingTime;
                return result;
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

                if (logger.WaitingAction)
                    logger.LogResult(errorMessage);
                else
                    logger.LogActionAndResult("Error has been found while running the Test Step", errorMessage);

                return false;
            }
        }
    }
}
