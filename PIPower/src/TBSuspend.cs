/*
 * Suspends the SUT to S3 through the host OS, retrying on failure. Up to three attempts are made
 * while no abort is pending. Each attempt builds a fresh remote power manager, and the first
 * success returns true. If every attempt fails or an abort stops the loop, one last attempt is
 * made; its failure is logged and returns false.
 */
using Intel.PeTS.TDK;


using RemoteUtils;


using Utils;
using Utils.ResultsLog;
using log4net;
using Utils.Exceptions;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;

namespace PIPower
{
    #region Test Block: Suspend

    [TestBlock(Name = "Suspend", Description = "Move the SUT to Suspend/Standby Mode")]
    public class TBSuspend : StoppableTB, ITestBlock
    {
        #region Members
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBSuspend));

        #endregion

        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {
            bool successful = false;
            int tries = 0;
            // An abort pending before the first try skips the loop, but the final attempt below
            // still runs.
            while (!successful && tries < 3 && !AbortPending)
            {
                try
                {
                    logger.LogAction("Suspending, attempt {0}", tries + 1);
                    RemotePowerManagment rpm = new RemotePowerManagment(this.ConfigSystemEntity);
                    rpm.S3();
                    successful = true;
                    logger.LogResult("Success");
                    return true;
                }
                catch (System.Exception ex)
                {
                    // Each failed attempt is reported with the text "Failed" and counted; the loop
                    // ends after three failures.
                    ExceptionExtention.ReportUserAndDebugLog(ex, _debugLog, logger, "Failed");
                    tries++;
                }
            }

            if (successful)
            {
                return true;
            }
            else
            {
                try
                {
                    RemotePowerManagment rpm = new RemotePowerManagment(this.ConfigSystemEntity);
                    rpm.S3();
                    return true;
                }
                catch (System.Exception ex)
                {
                    // Braces become parentheses, so "{x}" turns into "(x)" and the message carries
                    // no brace placeholders into the logger.
                    string message = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                    // When logger.WaitingAction is set, only a result is logged; otherwise an
                    // action and result pair is written.
                    if (logger.WaitingAction)
                    {
                        logger.LogResult(message);
                    }
                    else
                    {
                        logger.LogActionAndResult("Error has been found while running the Test Step", message);
                    }
                    return false;
                }
            }
        }
        #endregion
    }
    #endregion
}
