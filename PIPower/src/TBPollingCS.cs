/*
 * Connects to the ME of the system under test through the Intel manageability library and polls
 * the OS power saving state every 3 seconds. Polling stops when the state reads Hibernate, which
 * is taken as connected standby, or when Timeout, in milliseconds, elapses. The AMT instance is
 * disposed when polling ends, and any exception is logged and returns false.
 */
using System;
using System.Threading;
using ConfigMe.DataStructure.Entiteis;
using log4net;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "PollingCS", Description =
        "Polling and waiting system to move to CS state")]
    public class TBPollingCS : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Milliseconds between reads; it also limits how closely Timeout is honoured.
        /// </summary>
        const int pollingInterval = 3000;

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        
        [StoppableTimeout]
        public double Timeout { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                bool result = false;
                using (Intel.Manageability.IAMTInstance amtInstance =
                    Intel.Manageability.AMTInstanceFactory.CreateEX(
                        Amt.MEBlockExtension.GetConnectionEx(ConfigMeEntity.MeBlock)))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");
                    logger.LogActionAndResult("Timeout", string.Format("{0} seconds", Timeout / Const.SECOND));
                    DateTime start = DateTime.Now;
                    TimeSpan ts = DateTime.Now - start;

                    logger.LogAction("Start polling CS state");

                    // With a Timeout of 0 or less the loop never runs and Exec returns false
                    // without logging a result; an abort request likewise ends it with false and
                    // no result line.
                    while (ts.TotalMilliseconds < Timeout &&
                           !AbortPending)
                    {
                        Intel.Manageability.Power.PowerSavingState iamtPowerState = amtInstance.Power.CurrentOSPowerState.PowerSavingState;
                        ts = DateTime.Now - start;

                        // The state is checked before the timeout, so a read taken just after the
                        // limit can still succeed. Example: Timeout 10000 gives reads near 0, 3,
                        // 6, 9 and 12 s, and only the 12 s read, if it is not Hibernate, reports
                        // the timeout.
                        if (iamtPowerState == Intel.Manageability.Power.PowerSavingState.Hibernate)
                        {
                            result = true;
                            logger.LogResult("Succeeded SUT is in CS state");
                            break;
                        }

                        ts = DateTime.Now - start;
                        if (ts.TotalMilliseconds > Timeout)
                        {
                            logger.LogResult("Timeout. SUT is not in CS state, please check configuration of Microsoft Windows* InstantGo* mode.");
                            result = false;
                            break;
                        }
                        Thread.Sleep(pollingInterval);
                    }                   
                }

                return result;
            }
            catch (Exception exception)
            {
                if (logger.WaitingAction)
                    logger.LogResult("Failed, error details: {0}", exception.Message);
                else
                    logger.LogActionAndResult("Failed", "error details: {0}", exception.Message);

                return false;
            }
        }
    }
}
