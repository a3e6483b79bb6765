/*
 * Kills the first running process whose name matches ProcessName and logs whether that worked.
 * Exec logs the attempt, then hands the name to TerminateProcess, which looks the process up,
 * confirms it through IsProcessRunning, and kills it. The result is false when no process matches,
 * and an exception thrown by Kill propagates out of Exec.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System.Linq;
using System.Diagnostics;

namespace PIConfiguration
{
    [TestBlock(Name = "ProcessTerminate", Description = "Terminates the give process")]
    internal class TBProcessTerminate : ITestBlock
    {
        public String ProcessName { get ; set ; }
        bool ITestBlock.Exec(ref IResultLogger logger)
        {
            bool result = false;

            logger.LogAction("Attempting to terminate{0}", ProcessName);

            result = TerminateProcess(ProcessName);

            if (result)
                logger.LogResult("Process has been terminated");
            else
            {
                logger.LogResult("Process termination failed");
                result = false;
            }

           
            return result;
        }

        /// <summary>
        /// Terminate the specified process
        /// </summary>
        private bool TerminateProcess(string process)
        {
            bool result = false;
            // The match is an exact, case-sensitive comparison against Process.ProcessName, which
            // has no ".exe" extension. If several processes share the name, only the first one
            // enumerated is chosen, and FirstOrDefault gives null when none match.
            Process currProcess = Process.GetProcesses().Where(x => x.ProcessName.Equals(process)).FirstOrDefault();
            if (IsProcessRunning(currProcess))
            {
                try
                {
                    // Kill only requests termination without waiting for the process to exit, so
                    // true means the kill was issued.
                    currProcess.Kill();
                    result = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
                result = false;
            return result;

        }


        /// <summary>
        /// Checks wheter the given process is running or not 
        /// </summary>
        private bool IsProcessRunning(Process process)
        {
            // A null here means the lookup found no matching process.
            return process != null && process.ProcessName.Length > 0;
        }
    }
}
