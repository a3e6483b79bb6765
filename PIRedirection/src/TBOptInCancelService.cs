/*
 * Cancels an AMT user consent (opt-in) process when one is under way. Exec connects through
 * AMTInstanceFactory using the block's connection and reads the consent state. It calls
 * CancelConsentProcess for any state other than NotRequested, and the instance is disposed when
 * the using block ends.
 */
using System;

using Utils.Exceptions;
using Utils.ResultsLog;
using TDK = Intel.PeTS.TDK;

using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Amt;

namespace PIRedirection
{
    [TDK.TestBlock(Name = "OptInCancelService", Description = "Cancel user consent service (if already started)")]
    public class TBOptInCancelService : TDK.ITestBlock
    {
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(TBOptInCancelService));

        #region Parameters
        public uint Value { get; set; }
        #endregion

        #region Configuration
        [TDK.ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                logger.LogAction("Checking OptIn state");
                // Any state other than NotRequested counts as started, including an active
                // session.
                if (amt.UserConsent.GetState() != Intel.Manageability.UserConsent.ConsentProcessState.NotRequested)
                {
                    logger.LogResult("Opt in service has started");
                    logger.LogAction("Cancel Opt in service");
                    try
                    {
                        amt.UserConsent.CancelConsentProcess();
                        logger.LogResult("Succeed");
                    }
                    catch (Exception e)
                    {
                        e.ReportUserAndDebugLog(_debugLog, logger, "Failed");
                        // Only a failed cancel gives false; finding nothing to cancel returns
                        // true.
                        return false;
                    }
                }
                else
                    logger.LogResult("Opt in service is not started.");
            }
            return true;
        }
    }
}
