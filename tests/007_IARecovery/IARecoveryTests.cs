using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace Tests.IARecovery
{
    // IA_Recovery run as its own process from a folder of its own (it zips the logs next to itself),
    // with the Windows folders it reads (program files, the users' local application data) pointed into
    // that folder.
    public class IARecoveryTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iarecovery-" + Guid.NewGuid().ToString("N"));

        public IARecoveryTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "home", "user", ".local", "share"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IA_Recovery.exe"), Path.Combine(_folder, "IA_Recovery.exe"));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private int Run(out string output, params string[] args)
        {
            var start = new ProcessStartInfo("mono", "IA_Recovery.exe " + string.Join(" ", args))
            {
                WorkingDirectory = _folder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["ProgramFiles(x86)"] = Path.Combine(_folder, "Program Files (x86)");
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(_folder, "home", "user", ".local", "share");
            using (var process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void CollectLogsZipsThemNextToTheTool()
        {
            Assert.Equal(0, Run(out var output, "/CollectLogs"));

            Assert.Contains("Success!", output);
            Assert.False(Directory.Exists(Path.Combine(_folder, "AuthenticateLogs")));
            var zip = Directory.GetFiles(_folder, "AuthenticateLogs_*.zip").Single();
            using (var archive = ZipFile.OpenRead(zip))
            using (var reader = new StreamReader(archive.GetEntry("InternalLog.log").Open()))
                Assert.StartsWith("Intel Authenticate Support Tool Version ", reader.ReadLine());
        }

        [Fact]
        public void ClearLogsClearsAndPrintsWhatItDid()
        {
            Assert.Equal(0, Run(out var output, "/ClearLogs"));

            Assert.Contains("Clearing Logs from EventView in branch IntelAuthenticateAdmin", output);
            Assert.DoesNotContain("unsuccessfully", output);
        }

        [Theory]
        [InlineData(0, "Usage:", "/?")]
        [InlineData(1, "Missing argument!", "/ChangeLogLevel")]
        [InlineData(1, "A valid verbosity level", "/ChangeLogLevel", "6")]
        [InlineData(1, "Invalid syntax!", "/Collect")]
        [InlineData(1, "Please provide exactly 1 flag", "/Restart", "/ClearLogs", "/CollectLogs")]
        public void ArgumentsAreChecked(int exitCode, string message, params string[] args)
        {
            Assert.Equal(exitCode, Run(out var output, args));
            Assert.Contains(message, output);
        }
    }
}
