/*
 * Kills every running process whose name equals ProcessName and reports the result. Exec passes
 * straight to TerminateProcess. Finding no such process counts as success.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using static Utils.MsgBoxPopup;

namespace PIGeneral
{
    [TestBlock(Name = "TerminateProcess", Description = "Terminate  process")]
    class TBTerminateProcess : ITestBlock
    {
        #region implmented Interface

        public string ProcessName { get; set; }

        bool ITestBlock.Exec(ref IResultLogger logger)
        {
            return TerminateProcess(ProcessName, ref logger);
        }
        #endregion
        #region Helpers Methods
        bool TerminateProcess(string process, ref IResultLogger logger)
        {
            bool bResult = false;
            // The process list is read once, when this query is built. Matching is exact and
            // case-sensitive, and process names carry no .exe extension, so "notepad" matches but
            // "notepad.exe" does not.
            var processes = Process.GetProcesses().Where(x => x.ProcessName.Equals(process));
            if (!processes.Any())
            {
                logger.LogActionAndResult("Attempting to terminate: '{0}'",
                    "'{0}' was not found, no further action required", ProcessName);
                return true;
            }

            try
            {
                // The first Kill that throws stops the loop and returns false, and processes
                // killed before it stay killed. Kill does not wait for the process to exit.
                foreach (var item in processes)
                {
                    item.Kill();
                    logger.LogActionAndResult("Attempting to terminate: '{0}'",
                                "'{0}' has been terminated", ProcessName);
                }
                bResult = true;
            }
            catch (Exception ex)
            {

                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
            return bResult;
        }
        #endregion

    }
}
