using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Tests.IARecovery
{
    // IA_Recovery run as its own process from a folder of its own (it zips the logs next to itself),
    // with the Windows folders it reads (program files, the users' local application data) pointed into
    // that folder, the stand-ins it loads from the program folder, and the machine's services (the WMI
    // stand-in's Win32_Service instances) in a copy of its own.
    public class IARecoveryTests : IDisposable
    {
        private const string LogLevelKey = @"SOFTWARE\Intel\Intel Authenticate";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iarecovery-" + Guid.NewGuid().ToString("N"));
        private string Services => Path.Combine(_folder, "wmi.ini");
        private string Intel => Path.Combine(_folder, "Program Files (x86)", "Intel");
        // The Authenticate applet as the JHI stand-in holds it installed ($JHI_APPLETS).
        private string Applet => Path.Combine(_folder, "jhi", "FAA5DB69EB0545F0AD48079B456986EA.dalp");

        public IARecoveryTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "home", "user", ".local", "share"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IA_Recovery.exe"), Path.Combine(_folder, "IA_Recovery.exe"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi.ini"), Services);
            // The engine's install: its applet package; installed, it is the applet the restart clears and installs again.
            string package = Path.Combine(Intel, "Intel Authenticate", "Engine", "Applets", Path.GetFileName(Applet));
            Directory.CreateDirectory(Path.GetDirectoryName(package));
            Directory.CreateDirectory(Path.GetDirectoryName(Applet));
            File.WriteAllText(package, "applet");
            File.Copy(package, Applet);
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
            start.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            start.EnvironmentVariables["WMI_STATE"] = Services;
            start.EnvironmentVariables["JHI_APPLETS"] = Path.GetDirectoryName(Applet);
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

        /// <summary>The State line of the service's Win32_Service instance; set to the state given, if any.</summary>
        private string ServiceState(string service, string state = null)
        {
            string text = File.ReadAllText(Services);
            int start = text.IndexOf("State = ", text.IndexOf("Name = " + service + "\n")) + "State = ".Length;
            int end = text.IndexOf('\n', start);
            if (state != null)
                File.WriteAllText(Services, text.Substring(0, start) + state + text.Substring(end));
            return text.Substring(start, end - start);
        }

        [Fact]
        public void RestartRestartsTheServicesAndZipsItsLog()
        {
            ServiceState("IAClientService", "Stopped");
            Directory.CreateDirectory(Path.Combine(Intel, "Intel(R) Management Engine Components", "DAL"));
            File.WriteAllText(Path.Combine(Intel, "Intel(R) Management Engine Components", "DAL", "JHI.dll"), "");

            Assert.Equal(0, Run(out var output, "/Restart"));

            Assert.Contains("Completed!", output);
            Assert.True(File.Exists(Applet));
            Assert.Equal("Running", ServiceState("IAClientService"));
            using (var archive = ZipFile.OpenRead(Directory.GetFiles(_folder, "AuthenticateLogs_*.zip").Single()))
            using (var reader = new StreamReader(archive.GetEntry("InternalLog.log").Open()))
            {
                string log = reader.ReadToEnd();
                Assert.Contains("Service: IntelAuthenticateEngine running. Attempting to stop service... Done.", log);
                Assert.Contains("Service: IAClientService is Stopped.", log);
                Assert.Contains("Service: IAClientService is stopped. Attempting to start service... Done.", log);
                Assert.DoesNotContain("Management Engine Components\" files are missing", log);
            }
        }

        [Fact]
        public void ChangeLogLevelWritesTheLevelAndRestarts()
        {
            bool existed = Registry.LocalMachine.OpenSubKey(LogLevelKey) != null;
            try
            {
                Assert.Equal(0, Run(out var output, "/ChangeLogLevel", "3"));

                Assert.Contains("Completed!", output);
                Assert.True(File.Exists(Applet));
                Assert.Equal(3, Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + LogLevelKey + @"\Engine\Log Consumers", "VerbosityLevel", null));
            }
            finally
            {
                if (!existed)
                    Registry.LocalMachine.DeleteSubKeyTree(LogLevelKey, false);
            }
        }

        [Theory]
        [InlineData("/Restart")]
        [InlineData("/ChangeLogLevel", "3")]
        public void WithoutTheEngineServiceNothingIsRestarted(params string[] args)
        {
            File.WriteAllText(Services, File.ReadAllText(Services).Replace("Name = IntelAuthenticateEngine", "Name = OtherEngine"));

            Assert.Equal(1, Run(out var output, args));

            Assert.Contains("Engine is not installed! Aborting.", output);
            Assert.DoesNotContain("Restarting", output);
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
