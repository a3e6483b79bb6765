/*
 * Empties the event log of the management engine named by ConfigMeEntity and confirms it by
 * reading the records back. A frozen log is unfrozen first and stays unfrozen afterwards. The
 * block passes only when the read-back list is empty; a non-empty list logs Failed and returns
 * false, and any exception is logged and returns false.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.Events;
using Intel.PeTS.TDK;
using Amt;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Utils.ResultsLog;

namespace PIBootOptions
{
    [TestBlock(Name = "ClearLogs", Description = "Clear event logs via AMT")]
    class TBClearLogs : StoppableTB, ITestBlock
    {
        #region ConfigMembers
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        #endregion

        // Main execution
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance AMT = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    if (AMT.Events.Log.IsLogFrozen())
                    {
                        AMT.Events.Log.FreezeLog(false);
                        logger.LogActionAndResult("Unfreezing event logs", "Succeeded");
                    }

                    // The read after ClearLog is the real check: success rests on how many records
                    // the engine returns, not on ClearLog returning without error.
                    AMT.Events.Log.ClearLog();
                    List<Record> Logs = AMT.Events.Log.GetAllRecords();
                    bool bReturn = false;
                    logger.LogAction("Clearing event logs");
                    if (Logs.Count == 0)
                    {
                        logger.LogResult("Succeeded");
                        bReturn = true;
                    }
                    else
                    {
                        logger.LogResult("Failed");
                        bReturn = false;
                    }
                    // Returning inside the using block still disposes the instance first.
                    return bReturn;
                }
            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }
    }
}
