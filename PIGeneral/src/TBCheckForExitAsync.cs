/*
 * Finishes a command that an earlier step started asynchronously: it waits out whatever is left of
 * the allowed time, then verifies the exit code and output for the named process. The remaining
 * time is TimeOut minus the elapsed time that AsyncProcessList reports for ProcessName. Before the
 * verify calls, static Utils.CMD fields are set to asynchronous mode and to this process name. The
 * async process list is cleaned on success, stop and exception alike.
 */
using System;
using Utils;
using Utils.ResultsLog;
using Intel.PeTS.TDK;
using System.Threading;
using System.Management;

namespace PIGeneral
{
    [TestBlock(Name = "CheckForExitAsync", Description = "Check for exit code of specific process using timeout \n Usually used to read the exit code for a previous  CMD step configured to run asynchronously")]
    class TBCheckForExitAsync : StoppableTB, ITestBlock
    {
        [StoppableTimeout]
        public double TimeOut { get; set; } // The Timeout in milisec to wait for the pending process
        
        public string ProcessName { get; set; } //The pending process name 
        public int ExpectedExitCode { get; set; }
        public string ExpectedOutputRegEx { get; set; }
        public string ExpectedOutput { get; set; }
        
        /// <summary>
        /// By default the step expects exit code 0 and no regex.
        /// </summary>
        public TBCheckForExitAsync()
        {
            this.ExpectedExitCode = 0;
            this.ExpectedOutputRegEx = null;
        }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            try
            {
                // TimeOut is truncated to int before the subtraction. E.g. TimeOut 60000 with
                // 45000 elapsed leaves 15000, and 70000 elapsed gives -10000, which is clamped to
                // 0 below.
                Int32 timeOutLeft = (Int32)this.TimeOut - AsyncProcessList.GetElapsedtime(this.ProcessName);

                if (timeOutLeft < 0)
                {
                    timeOutLeft = 0;
                }

                // The log shows the full configured TimeOut in seconds, not the remaining time.
                logger.LogAction("Performing TimeOut for {0} seconds", (TimeOut / 1000));
         
                // A return of true is the stopped case here, so only an uninterrupted wait goes on
                // to verification.
                if (this.Wait(timeOutLeft) != true)
                {
                    logger.LogResult("Timeout Done");
                    // A further fixed 5-second pause follows before the checks run.
                    this.Wait(1000 * 5);
                    return this.CheckParamsFromUser(ref logger);
                }
                else
                {
                    logger.LogResult("Timeout Was Stopped");
                    return false;
                }
            }
            catch (Exception ex)
            {
               // Braces in the exception text become parentheses, so the message carries no format
               // placeholders when it is handed to the logger.
               string message  = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                // If an action is already open, only its result is written; otherwise a full
                // action and result pair is logged.
                if (logger.WaitingAction != true)
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", message);
                }
                else
                {
                    logger.LogResult(message);
                }
                return false;
            }
            finally
            {
                AsyncProcessList.CleanProcessList();
            }
        }

        private bool CheckParamsFromUser(ref IResultLogger logger)
        {


            // These are static members, so the values stay set on Utils.CMD after this step ends.
            Utils.CMD.Synchronous = false;
            Utils.CMD.ProcessName = this.ProcessName;
            if (   Utils.CMD.VerifyOutputbyRegex(this.ExpectedOutputRegEx, ref logger)
                           &&
                           Utils.CMD.VerifyOutput(this.ExpectedOutput, ref logger) 
                           && 
                           Utils.CMD.VerifyExitCode(this.ExpectedExitCode, ref logger))
            {
                return true;
            }

            return false;

        }
    }
}
