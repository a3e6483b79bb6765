/*
 * Starts an executable found at Path joined with Command, in WorkingDirectory, without waiting for
 * it. Exec checks that the file exists, calls RunCMDCommand and logs success or failure. Success
 * means only that the process started, not how it ended. Exceptions, such as a null Path passed to
 * Path.Combine, are caught and logged as a failure.
 */
using Intel.PeTS.TDK;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Utils.ResultsLog;
using static Utils.MsgBoxPopup;

namespace PIGeneral
{
    [TestBlock(Name = "RunProcess", Description = "Run specific CMD command within the given path")]
    class TBRunProcess : ITestBlock
    {
        #region Props
        public string Path { get; set; }
        public string Command { get; set; }
        public string WorkingDirectory { get; set; }
        #endregion
        #region implemented methods
        bool ITestBlock.Exec(ref IResultLogger logger)
        {
            try
            {
                // System.IO.Path is written out in full because the Path property hides the class
                // name inside this class.
                string command = System.IO.Path.Combine(Path, Command);
                if (!File.Exists(command))
                {
                    logger.LogActionAndResult("Checking {0} existence",
                        "Could not find '{0}' file in '{1}'", Command, System.IO.Path.GetFullPath(Path));
                    return false;
                }

                bool bResult = false;

                bResult = RunCMDCommand(command);
                if (bResult)
                {
                    logger.LogActionAndResult("Running Command {0}", "Succeeded", Command);
                }
                else
                {
                    logger.LogActionAndResult("Running Command {0}", "Failed", Command);
                }
                return bResult;
            }
            catch (Exception ex)
            {

                logger.LogActionAndResult("Failed", "more details:{0}", ex.Message);
                return false;
            }

        }
        #endregion
        #region Helpers Methods
        bool RunCMDCommand(string command)
        {
            bool bResult = false;
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = command;
            // With UseShellExecute false, FileName must be an executable file, and an empty
            // WorkingDirectory means the current directory.
            processStartInfo.UseShellExecute = false;
            processStartInfo.WorkingDirectory = WorkingDirectory;
            try
            {
                // The started process is not awaited, so its exit code is never read.
                Process.Start(processStartInfo);
                bResult = true;
            }
            catch (Exception)
            {

                // The rethrow sends the error on to Exec's catch, which logs it.
                throw;
            }
            return bResult;
        }
        #endregion
    }
}
