/*
 * Runs a shell command in a given working directory and reports success from the command's exit
 * status. RunCMDCommand starts cmd.exe with standard input redirected, writes the command followed
 * by an exit line, and closes input. It then waits for the shell to end. The test passes only if
 * the shell started and its exit code is 0.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System.IO;
using System.Diagnostics;

namespace PIConfiguration
{
    [TestBlock(Name = "RunCMD", Description = "Run specific CMD command within the given path")]
    internal class TBRunCMD : ITestBlock
    {
        public String Path { get; set; }
        public String Command { get; set; }
        bool ITestBlock.Exec(ref IResultLogger logger)
        {
            bool result = false;

            logger.LogAction("Running the CMD command to open {0}", Command);

            result = RunCMDCommand(Path, Command);

            if (result)
                logger.LogResult("Applied command ran succefully");
            else
                logger.LogResult("CMD command failed");

            return result;
        }

        /// <summary>
        /// Run the given command within the specified path
        /// </summary>
        private bool RunCMDCommand(string path, string command)
        {
            bool result = false;

            Process cmd = new Process();

            // Redirecting standard input requires UseShellExecute to be false, otherwise Start
            // throws.
            ProcessStartInfo processInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Verb = "runas",
                WorkingDirectory = path,
                UseShellExecute = false,
                RedirectStandardInput = true
            };

            cmd.StartInfo = processInfo;
            try
            {
                cmd.Start();

                // This is true once the shell starts; the command's exit code is checked after
                // the shell exits.
                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Disposing the writer closes the shell's input, so cmd reaches end of input and ends
            // even if nothing could be written.
            using (StreamWriter streamWriter = cmd.StandardInput)
            {
                if (streamWriter.BaseStream.CanWrite)
                {
                    streamWriter.WriteLine(command);
                    // This makes the shell's exit code equal the last command's errorlevel; for
                    // example, a command leaving errorlevel 1 gives ExitCode 1, so the result
                    // becomes false.
                    streamWriter.WriteLine("exit %errorlevel%");
                }
            }
            // This blocks with no timeout; a command that never finishes hangs the test block
            // here.
            cmd.WaitForExit();
            result = result && cmd.ExitCode == 0;
            return result;
        }
    }

 
}
