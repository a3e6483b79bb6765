using System;
using System.Diagnostics;
using System.IO;

namespace Utils
{
    /// <summary>
    /// Runs a command line and collects its output and exit code.
    /// </summary>
    public class CMD : IDisposable, ICMD
    {
        private Process _process;

        public int ExitCode { get; private set; }

        public bool RunCommandLine(string path, string command, string arguments, out string stdOut, out string stdErr)
        {
            return RunCommandLine(path, command, arguments, null, out stdOut, out stdErr);
        }

        /// <summary>
        /// Runs command (from path when it is there) with the arguments and waits up to timeout
        /// milliseconds, or without limit when timeout is null. False when it did not end in time.
        /// </summary>
        public bool RunCommandLine(string path, string command, string arguments, int? timeout, out string stdOut, out string stdErr)
        {
            string fileName = string.IsNullOrEmpty(path) ? command : Path.Combine(path, command);
            if (!File.Exists(fileName))
                fileName = command;

            _process = new Process
            {
                StartInfo = new ProcessStartInfo(fileName, arguments ?? string.Empty)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                    WorkingDirectory = Directory.Exists(path) ? path : Directory.GetCurrentDirectory()
                }
            };
            _process.Start();
            var output = _process.StandardOutput.ReadToEndAsync();
            var error = _process.StandardError.ReadToEndAsync();
            bool ended = _process.WaitForExit(timeout ?? -1);
            if (!ended)
            {
                _process.Kill();
                _process.WaitForExit();
            }
            _process.WaitForExit();
            stdOut = output.Result;
            stdErr = error.Result;
            ExitCode = _process.ExitCode;
            return ended;
        }

        public void Dispose()
        {
            if (_process != null)
            {
                _process.Dispose();
                _process = null;
            }
        }
    }
}
