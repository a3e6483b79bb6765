using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Utils.ResultsLog;

namespace Utils
{
    /// <summary>
    /// Runs a command line and collects its output and exit code.
    /// </summary>
    public class CMD : IDisposable, ICMD
    {
        private Process _process;
        private readonly bool _synchronous;
        private readonly string _outputFile;
        private readonly string _stdin;
        private static string _lastOutput;
        private static int _lastExitCode;

        public int ExitCode { get; private set; }

        /// <summary>Whether the Verify methods check the last synchronous run or the listed asynchronous process.</summary>
        public static bool Synchronous { get; set; } = true;

        /// <summary>The asynchronous process (AsyncProcessList) that the Verify methods check.</summary>
        public static string ProcessName { get; set; }

        public CMD() : this(true, null, null)
        {
        }

        /// <summary>
        /// An asynchronous command is started and listed in AsyncProcessList under its file name
        /// without waiting; its output is written to outputFile when one is given; stdin is written to its input.
        /// </summary>
        public CMD(bool synchronous, string outputFile, string stdin)
        {
            _synchronous = synchronous;
            _outputFile = outputFile;
            _stdin = stdin;
            Synchronous = synchronous;
        }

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
            // A batch file runs in the command shell, as Windows starts one; paths go out with this system's separators.
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (extension == ".bat" || extension == ".cmd")
            {
                arguments = "/c \"" + fileName.Replace('\\', Path.DirectorySeparatorChar) + "\" " + arguments;
                fileName = "cmd.exe";
            }

            _process = new Process
            {
                StartInfo = new ProcessStartInfo(fileName, arguments ?? string.Empty)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = !string.IsNullOrEmpty(_stdin),
                    CreateNoWindow = true,
                    WorkingDirectory = Directory.Exists(path) ? path.Replace('\\', Path.DirectorySeparatorChar) : Directory.GetCurrentDirectory()
                }
            };
            _process.Start();
            if (!string.IsNullOrEmpty(_stdin))
            {
                _process.StandardInput.WriteLine(_stdin);
                _process.StandardInput.Close();
            }
            if (!_synchronous)
            {
                string name = Path.GetFileNameWithoutExtension(command);
                AsyncProcessList.Add(name, _process);
                ProcessName = name;
                _process = null;
                stdOut = stdErr = string.Empty;
                return true;
            }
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
            _lastOutput = stdOut;
            _lastExitCode = ExitCode;
            if (!string.IsNullOrEmpty(_outputFile))
                File.WriteAllText(_outputFile, stdOut);
            return ended;
        }

        /// <summary>Output and exit code of the checked run: the last synchronous one, or the listed asynchronous process once it ended.</summary>
        private static bool GetCheckedRun(out string output, out int exitCode)
        {
            output = _lastOutput;
            exitCode = _lastExitCode;
            if (Synchronous)
                return true;
            Process process = AsyncProcessList.Get(ProcessName);
            if (process == null || !process.HasExited)
                return false;
            output = process.StandardOutput.ReadToEnd();
            exitCode = process.ExitCode;
            return true;
        }

        public static bool VerifyOutputbyRegex(string expectedOutputRegEx, ref IResultLogger logger)
        {
            if (string.IsNullOrEmpty(expectedOutputRegEx))
                return true;
            string output; int exitCode;
            bool ok = GetCheckedRun(out output, out exitCode) && Regex.IsMatch(output ?? string.Empty, expectedOutputRegEx);
            logger.LogActionAndResult("Verify output by regular expression " + expectedOutputRegEx, ok ? "Matched" : "Not matched");
            return ok;
        }

        public static bool VerifyOutput(string expectedOutput, ref IResultLogger logger)
        {
            if (string.IsNullOrEmpty(expectedOutput))
                return true;
            string output; int exitCode;
            bool ok = GetCheckedRun(out output, out exitCode) && (output ?? string.Empty).Contains(expectedOutput);
            logger.LogActionAndResult("Verify output contains " + expectedOutput, ok ? "Found" : "Not found");
            return ok;
        }

        /// <summary>int.MinValue (the step's default) means no exit code is expected.</summary>
        public static bool VerifyExitCode(int expectedExitCode, ref IResultLogger logger)
        {
            if (expectedExitCode == int.MinValue)
                return true;
            string output; int exitCode;
            bool ok = GetCheckedRun(out output, out exitCode) && exitCode == expectedExitCode;
            logger.LogActionAndResult("Verify exit code " + expectedExitCode, "Exit code " + exitCode);
            return ok;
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
