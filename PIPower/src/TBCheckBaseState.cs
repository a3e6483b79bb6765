/*
 * Runs up to three independent checks that the SUT is in a usable base state, each skipped by its
 * own flag: a ping to the host OS default address, an ME state read through the power provider
 * (plus a SKU read on desktop platforms), and a local agent availability check. Each result is
 * AND-ed into blockTestStepResult, so one failure fails the block but the later checks still run
 * and log. wasOk only holds the latest check. Any exception stops the remaining checks, is logged
 * to both the test log and the debug log, and makes the block return false.
 */
using System;
using Intel.PeTS.TDK;
using PowerDataStructure;
using PetsPowerDataStructure;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Entiteis;
using Utils;
using log4net;
using RemoteUtils;
using APSCommon.General;
using Amt;
using Intel.Manageability;
using Utils.MeInfo;
using Power;

namespace PIPower
{
    [TestBlock(Name = "CheckBaseState", Description = "Check if SUT is in Base/Known State")]
    [Obsolete("This TB is no more used, instead use TBBringToBaseState")]
    public class TBCheckBaseState : ITestBlock
    {
        #region Public Methods and Events
        /// <summary>
        /// Gets or Sets configuration of SystemEntity class.
        /// </summary>
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// Set it true to skip Me Checks
        /// </summary>
        public bool SkipMeChecks { get; set; }

        /// <summary>
        /// Set it true to skip local agent checks
        /// </summary>
        public bool SkipLocalAgentChecks { get; set; }

        /// <summary>
        /// Set it true to skip pinging host OS checks
        /// </summary>
        public bool SkipPingHostOs { get; set; }

        /// <summary>
        /// This method execute all logic section of the test block.
        /// </summary>
        /// <param name="logger">Test Block logger.</param>
        /// <returns> True - if commend was success, false if not</returns>
        public bool Exec(ref IResultLogger logger)
        {
            bool wasOk = false;
            // Starts true so the block passes when every check is skipped, and only a failed check
            // can turn it false.
            bool blockTestStepResult = true;

            try
            {
                if (!SkipPingHostOs)
                {
                    logger.LogAction("Sending Ping to host" + ConfigMeEntity.SystemBlock.OsData.HostNetworks.Default?.Address);
                    // If there is no default host network or it has no address, an empty string is
                    // pinged instead of null.
                    wasOk = Pinger.SendPing(ConfigMeEntity.SystemBlock.OsData.HostNetworks.Default?.Address ?? string.Empty, Pinger.PingDestination.TypeValue);
                    blockTestStepResult = (wasOk && blockTestStepResult);
                    logger.LogResult(wasOk.ToString());
                }
                else
                {
                    logger.LogActionAndResult("Skipping pinging host OS", "According to Parameter Settings");
                }

                if (!SkipMeChecks)
                {
                    logger.LogAction("Getting ME State");
                    MeState meState = PetsPowerProvider.CurrentProvider.GetMeState();
                    wasOk = meState == MeState.ON;
                    blockTestStepResult = (wasOk && blockTestStepResult);
                    logger.LogResult(meState.ToString());

                    // The SKU is only read and logged and does not affect the result. A failure to
                    // connect or read throws, though, and the catch then fails the whole block.
                    if (ConfigMeEntity.MeBlock.MEPlatformSize == PlatformSize.PLATFORM_SIZE_DESKTOP)
                    {
                        logger.LogAction("Trying to get the machine's SKU version");
                        using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                        {
                            HLAPI.GeneralInfo.SKU sku = amtInstance.GeneralInfo.GetSkuVersion();
                            logger.LogResult("Success: the SKU version is {0}", sku);
                        }
                    }
                }
                else
                {
                    logger.LogActionAndResult("Skipping Get ME State", "According to Parameter Settings");
                }


                if (!SkipLocalAgentChecks)
                {
                    logger.LogAction("Check local agent connectivity");
                    wasOk = ((new PETSServicesClient(ConfigMeEntity)).IsAgentServiceAvailable(2000, 10));

                    blockTestStepResult = (wasOk && blockTestStepResult);
                    logger.LogResult(wasOk ? "Success" : "Failure");
                }
                else
                {
                    logger.LogActionAndResult("Skipping Check local agent connectivity", "According to Parameter Settings");
                }
            }
            catch (Exception ex)
            {
                // The logger calls also take composite format strings, as the SKU log shows, so
                // braces in the exception text are turned into parentheses to keep them from being
                // read as placeholders.
                string errMessage = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

                // If an action has been logged with no result yet, the error becomes that action's
                // result. Otherwise a new action and result pair is written so the error is not
                // left without an action.
                if (logger.WaitingAction)
                {
                    logger.LogResult(errMessage);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", errMessage);
                }

                if (DebugLog.IsErrorEnabled)
                {
                    DebugLog.ErrorFormat("Exception: {0}", ex.Message);
                    DebugLog.ErrorFormat("Exception Source: {0}", ex.Source);
                    DebugLog.ErrorFormat("Exception StackTrace: {0}", ex.StackTrace);

                    // Inner exception details are written only when one exists, which keeps a null
                    // reference out of the error handler itself.
                    if (ex.InnerException != null)
                    {
                        DebugLog.ErrorFormat("Inner Exception: {0}", ex.InnerException.Message);
                        DebugLog.ErrorFormat("Inner Exception Source: {0}", ex.InnerException.Source);
                        DebugLog.ErrorFormat("Inner Exception StackTrace: {0}", ex.InnerException.StackTrace);
                    }
                }
                return false;
            }
            return blockTestStepResult;
        }
        #endregion

        #region Private Attributes

        /// <summary>
        /// The logger is keyed to TBBringToBaseState, so this block's error output appears under
        /// that type's logger name.
        /// </summary>
        private static readonly ILog DebugLog = log4net.LogManager.GetLogger(typeof(TBBringToBaseState));

        #endregion
    }
}
