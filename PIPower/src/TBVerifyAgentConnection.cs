/*
 * Polls the local agent service on the system under test until it answers, the timeout passes or
 * the block is aborted. Each pass builds a new client and treats an exception as no answer. On
 * timeout, the current system state, power source and ME state are logged for diagnosis.
 */
using System;
using System.Threading;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using log4net;
using MePower.Engine;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using APSCommon.General;
using RemoteUtils;
using Power;

namespace PIPower
{
    [TestBlock(Name = "VerifyAgentConnection", Description = "Polling Local Agent and see if it responds")]

    internal class TBVerifyAgentConnection : StoppableTB, ITestBlock
    {
        #region Debug Log
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyAgentConnection));
        #endregion

        #region Externals

        #region Members

        const double DEFAULT_POLLING_INTERVAL = 250;//ms


        [ConfigMember()]
        public SystemEntity ConfigSystemEntity { get; set; }
        [StoppableTimeout()]
        public double Timeout { get; set; }
        public double PollingInterval { get; set; }
        public bool Exec(ref IResultLogger logger)
        {

            PollingInterval = PollingInterval.ToString() == 0.ToString() ? DEFAULT_POLLING_INTERVAL : PollingInterval;

            logger.LogAction("Start Polling LocalAgent Signal");
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Start Polling");
            var result = false;
            var startPollingTime = DateTime.Now;
            while (!result && !AbortPending)
            {

                try
                {
                    // A new client is built on every pass, so no client state carries over between
                    // attempts.
                    result = new PETSServicesClient(ConfigSystemEntity).IsAgentServiceAvailable(2000,10);

                }
                catch
                {
                    result = false;
                }
                var diff = DateTime.Now - startPollingTime;
                // A zero Timeout means a single attempt: the loop ends after it, whatever the
                // result.
                if (Timeout.ToString() == 0.ToString() || result == true)
                {
                    break;
                }
                // A negative Timeout never trips this check, so polling continues until the agent
                // answers or AbortPending is set.
                if (Timeout >= 0 && diff.TotalMilliseconds >= Timeout)
                {
                    if (_debugLog.IsDebugEnabled) _debugLog.Debug("Timeout");
                    logger.LogResult(string.Format("Timeout - local agent is not responding. (System State: {0}, Power Source: {1}, ME State: {2})",
                        PetsPowerProvider.CurrentProvider.GetSystemState().ToString().ToUpper(),
                        PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper(),
                        PetsPowerProvider.CurrentProvider.GetMeState().ToString().ToUpper()));
                    return false;
                }

            }
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Done Polling");
            // Also reached after an abort or after a single failed attempt with zero Timeout, so
            // the returned result, not this log line, tells whether the agent answered.
            logger.LogResult("Done, LocalAgent is Up");
            return result;
        }


        #endregion
        #endregion

    }
}
