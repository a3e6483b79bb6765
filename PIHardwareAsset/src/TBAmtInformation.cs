/*
 * Connects to the AMT endpoint described by ConfigMeBlock, reads its AMT information record and
 * builds a text summary that is stored in AmtInformation and logged. Exec returns true when the
 * record is read, or when the failure message reports no supporting data. Any other exception is
 * reported to both the user log and the debug logger and yields false. ConfigMeBlock must be set
 * before Exec runs.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System.Text;
using Amt;
using Intel.Manageability;
using log4net;
using log4net.Config;
using Utils.Exceptions;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability.HardwareAssets;

namespace PIHardwareAsset
{
    [TestBlock(Name = "AmtInformation", Description = "Getting Amt Information")]
    public class TBAmtInformation : ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        public string AmtInformation { get; set; }

        #region ========= ITestBlock Members =========

        public bool Exec(ref IResultLogger logger)
        {
            StringBuilder sb = new StringBuilder("");

            try
            {
                logger.LogAction("Getting Amt Information\n");

                // The using block disposes the instance even when reading the record throws into
                // the catch below.
                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    Intel.Manageability.HardwareAssets.AmtInformation AmtInfo = amtInstance.HardwareAsset.AmtInfo;
                    sb.AppendFormat("---  Amt Information  ---\n");

                    // A null record still counts as success, and the summary then holds only the
                    // header and the no-information line.
                    if (AmtInfo == null)
                    {
                        sb.AppendFormat(" No Amt Information Exist \n");
                    }
                    else
                    {
                        // Only set flags get a line, so a summary with no flag lines means none of
                        // the five flags is set; ExtendedData is appended in every case.
                        if (AmtInfo.AmtSupported)
                        {
                            sb.AppendFormat("\nAmt Supported");
                        }
                        if (AmtInfo.AmtEnabled)
                        {
                            sb.AppendFormat("\nAmt Enabled");
                        }

                        if (AmtInfo.IDEREnabled)
                        {
                            sb.AppendFormat("\nIDER Enabled");
                        }
                        if (AmtInfo.SOLEnabled)
                        {
                            sb.AppendFormat("\nSOL Enabled");
                        }
                        if (AmtInfo.NetworkEnabled)
                        {
                            sb.AppendFormat("\nNetwork Enabled");
                        }
                        sb.AppendFormat("\nExtended Data = {0}", AmtInfo.ExtendedData);
                    }
                    AmtInformation = sb.ToString();
                    logger.LogResult(sb.ToString());
                    return true;
                }
            }

            catch (Exception ex)
            {
                // The error is matched by its message text. On this path AmtInformation is not
                // assigned, and the result is logged only when the logger reports a pending
                // action.
                if (ex.Message.Contains("No Supporting Data!"))
                {
                    sb.AppendFormat(" No Amt Information Exists \n");
                    if (logger.WaitingAction)
                    {
                        logger.LogResult(sb.ToString());
                    }
                    return true;
                }
                else
                    ex.ReportUserAndDebugLog(_debugLog, logger, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Debug logger passed to ReportUserAndDebugLog for unexpected failures.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBAmtInformation));

        #endregion ========= ITestBlock Members =========
    }
}
