using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.AuthenticateCheck
{
    /// <summary>
    /// Runs Authenticate_Check.exe as its README start command does, on a platform described to
    /// the PlatformDetection stand-in, and reads its report and exit code (the result flags, of
    /// which the process keeps the low byte), and what it writes to the WMI stand-in's repository
    /// (a copy of bin/wmi.ini for each test).
    /// </summary>
    public class AuthenticateCheckTests : IDisposable
    {
        private static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "AuthCheck_" + Guid.NewGuid().ToString("N"), "Mixed Case");

        private const string MePlatform =
            "MeiInstalled=true\n" +
            "MeSoftwareVersion=12.0.0.1\n" +
            "PlatformSku=Corporate\n" +
            "Vpro=true\n" +
            "SupportedCapabilities=CAPABILITY_TYPE_TLS,AMT\n" +
            "EnabledCapabilities=CAPABILITY_TYPE_TLS,AMT\n" +
            "JhiVersion=12.0.0.1\n" +
            "DalService=Ok\n" +
            "GraphicsVersion=26.20.100.7000\n" +
            "Sa00086Risk=NOTVULNERABLE\n" +
            "CpuName=Intel(R) Core(TM) i7-8650U CPU @ 1.90GHz\n";

        public AuthenticateCheckTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(BinDir, "wmi.ini"), WmiState);
        }

        private string WmiState
        {
            get { return Path.Combine(_dir, "wmi.ini"); }
        }

        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(_dir), true);
        }

        private int Run(string arguments, string platform, out string output)
        {
            // The CPU name is given, so that this machine's own CPU can't change the results; the
            // JHI check also wants its 64-bit library on disk.
            string state = Path.Combine(_dir, "Platform.state");
            File.WriteAllText(state, "CpuName=\n" + platform + "Jhi64Dll=" + state + "\n");
            var start = new ProcessStartInfo("mono", "Authenticate_Check.exe " + arguments)
            {
                WorkingDirectory = BinDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["PLATFORM_DETECTION_STATE"] = state;
            start.EnvironmentVariables["WMI_STATE"] = WmiState;
            using (Process process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void PreCheckWithoutMEFailsEveryCheck()
        {
            string output;
            int exitCode = Run("/PreCheck", null, out output);

            // CPU, ME software, firmware version, platform type, OS, DAL and JHI (0x7F); graphics,
            // TLS and the three service bits lie above the low byte.
            Assert.Equal(0x7F, exitCode);
            Assert.Contains("Intel ME Software", output);
            Assert.Contains("Install the Intel ME software (LMS, ICLS and the MEI driver)", output);
            Assert.Contains("The Intel ME driver is missing", output);
            Assert.Contains("The platform does not support Intel Authenticate", output);
        }

        [Fact]
        public void PreCheckOnAnMEPlatformFailsOnlyTheOperatingSystem()
        {
            string output;
            int exitCode = Run("/precheck", MePlatform + "MeFirmwareVersion=12.0.35.1427\n", out output);

            Assert.Equal(0x10, exitCode);
            Assert.Matches(@"CPU Type\s+Intel\(R\) Core\(TM\) i7-8650U CPU @ 1.90GHz\s+PASS", output);
            Assert.Matches(@"Intel ME Firmware Version\s+12.0.35.1427\s+PASS", output);
            Assert.Matches(@"Platform Type\s+Corporate \(Intel vPro\)\s+PASS", output);
            Assert.Matches(@"Transport Layer Security\s+Enabled\s+PASS", output);
            Assert.Matches(@"Graphics Driver\s+26.20.100.7000\s+PASS", output);
            Assert.Matches(@"Operating System\s+.* found \(\d+\)\s+FAIL", output);
        }

        [Fact]
        public void PreCheckReportsFirmwareBelowTheConfiguredMinimum()
        {
            string output;
            int exitCode = Run("/precheck", MePlatform + "MeFirmwareVersion=10.0.0.1\n", out output);

            Assert.Equal(0x10 | 0x4, exitCode);
            Assert.Matches(@"Intel ME Firmware Version\s+10.0.0.1 \(\d+\)\s+FAIL", output);
            Assert.Contains("Intel ME firmware version 11.0.0.1000 or later is required", output);
        }

        [Fact]
        public void PreCheckOnlyWarnsAboutVulnerableFirmware()
        {
            string output;
            int exitCode = Run("/precheck", MePlatform + "MeFirmwareVersion=12.0.35.1427\nSa00086Risk=DISCOVERY_VULNERABLE_NOT_PATCHED\n", out output);

            Assert.Equal(0x10, exitCode);
            Assert.Matches(@"Intel ME Firmware Version\s+12.0.35.1427 \(\d+\)\s+WARNING", output);
            Assert.Contains("This Intel ME firmware version is vulnerable: update the firmware", output);
        }

        [Fact]
        public void FactorsReportsEachFactorAsNotSupportedOnThisOS()
        {
            string output;
            int exitCode = Run("/Factors", null, out output);

            Assert.Equal(0x7F, exitCode);
            foreach (string factor in new[] { "Bluetooth", "Bluetooth Low Energy", "Intel AMT Location", "Secure Fingerprint Software", "Protected PIN", "Face Sensor", "Physical Smartcard" })
            {
                Assert.Contains("Factor:\t" + factor + "\n" + "Status:\tNot Supported", output.Replace("\r", ""));
            }
            Assert.Contains("Unsupported operating system", output);
            Assert.Contains("Note: run with /Verbose", output);
        }

        [Fact]
        public void FactorsReadsTheGivenConfigFile()
        {
            // The path keeps its upper-case letters: only the flags are lower-cased.
            string config = Path.Combine(_dir, "Factors.xml");
            string defaults;
            using (var reader = new StreamReader(typeof(FactorCheckLibary.FactorCheck).Assembly.GetManifestResourceStream("FactorCheckLibrary.FactorConfig.xml")))
            {
                defaults = reader.ReadToEnd();
            }
            File.WriteAllText(config, Regex.Replace(defaults, @"(<PhysicalSmartcard>\s*)<OperatingSystems>.*?</OperatingSystems>", "$1<OperatingSystems />", RegexOptions.Singleline));

            string output;
            int exitCode = Run("/factors -v -c \"" + config + "\"", null, out output);

            // An empty OS list supports every OS, so only the smartcard (0x40) passes.
            Assert.Equal(0x3F, exitCode);
            Assert.Contains("Factor:\tPhysical Smartcard\nStatus:\tSupported", output.Replace("\r", ""));
            Assert.DoesNotContain("Note: run with /Verbose", output);
        }

        [Fact]
        public void BluetoothFactorPassingTheOsTestFindsTheIntelNetworkAdapter()
        {
            string config = Path.Combine(_dir, "Factors.xml");
            using (var reader = new StreamReader(typeof(FactorCheckLibary.FactorCheck).Assembly.GetManifestResourceStream("FactorCheckLibrary.FactorConfig.xml")))
            {
                File.WriteAllText(config, Regex.Replace(reader.ReadToEnd(), @"(<BluetoothProximity>\s*)<OperatingSystems>.*?</OperatingSystems>", "$1<OperatingSystems />", RegexOptions.Singleline));
            }

            string output;
            Run("/factors -v -c \"" + config + "\"", MePlatform, out output);

            // The one Intel wireless adapter of WMI Win32_NetworkAdapter passes; the machine has no Bluetooth radio.
            Assert.DoesNotContain("Invalid class", output);
            Assert.DoesNotContain("No Intel network adapter found", output);
            Assert.Contains("No Intel Wireless Bluetooth found", output);
        }

        [Fact]
        public void FactorsWithAMissingConfigFileEndsWithAFatalError()
        {
            string output;
            int exitCode = Run("/factors -c \"" + Path.Combine(_dir, "Missing.xml") + "\"", null, out output);

            Assert.Equal(255, exitCode);
            Assert.Contains("Fatal Error: General failure", output);
            Assert.DoesNotContain("Factor:", output);
        }

        /// <summary>The values of one property of a class's instances, read as a WMI query on the stand-in.</summary>
        private string[] Query(string nameSpace, string className, string where, string property)
        {
            string previous = Environment.GetEnvironmentVariable("WMI_STATE");
            Environment.SetEnvironmentVariable("WMI_STATE", WmiState);
            try
            {
                using (var searcher = new ManagementObjectSearcher(nameSpace, "SELECT " + property + " FROM " + className + where))
                {
                    return searcher.Get().Cast<ManagementBaseObject>().Select(o => (string)o[property]).ToArray();
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("WMI_STATE", previous);
            }
        }

        [Fact]
        public void WmiWritesTheReadinessClassesAnewOnEachRun()
        {
            string output;
            Assert.Equal(0, Run("/WMI", MePlatform + "MeFirmwareVersion=12.0.35.1427\n", out output));
            Assert.Equal(0, Run("/wmi", MePlatform + "MeFirmwareVersion=12.0.35.1427\n", out output));

            Assert.Equal(new[] { "12.0.35.1427" }, Query(@"root\cimv2", "Intel_Authenticate_System", " WHERE Key_Name = 'Intel ME Firmware Version'", "Value"));
            Assert.Equal(new[] { "Not Supported" }, Query(@"root\cimv2", "Intel_Authenticate_System", " WHERE Key_Name = 'Intel Authenticate Supported'", "Value"));
            Assert.Equal(7, Query(@"root\cimv2", "Intel_Authenticate_Factors", " WHERE Status = 'Not Supported'", "Factor").Length);
            Assert.Empty(Query(@"root\cimv2", "Intel_Authenticate_Users", "", "User"));
        }

        [Fact]
        public void SccmNeedsTheSccmNamespace()
        {
            string output;
            Assert.Equal(255, Run("/sccm", null, out output));
            Assert.Throws<ManagementException>(() => Query(@"root\cimv2\sms", "Intel_Authenticate_System", "", "Value"));

            File.AppendAllText(WmiState, "\n[namespace root\\cimv2\\sms]\n");
            Assert.Equal(0, Run("/SCCM", null, out output));
            Assert.Contains("The platform does not support Intel Authenticate", Query(@"root\cimv2\sms", "Intel_Authenticate_System", " WHERE Key_Name = 'Intel Authenticate Supported'", "More_Info"));
            Assert.Throws<ManagementException>(() => Query(@"root\cimv2", "Intel_Authenticate_System", "", "Value"));
        }

        [Theory]
        [InlineData("/precheck /factors", "Incompatible flags: /PreCheck and /Factors")]
        [InlineData("/wmi /sccm", "Incompatible flags: /wmi and /sccm")]
        [InlineData("/factors -c", "Usage: Missing required value for option '-c'")]
        public void RejectsBadArguments(string arguments, string message)
        {
            string output;
            int exitCode = Run(arguments, null, out output);

            Assert.Equal(255, exitCode);
            Assert.Contains(message, output);
        }
    }
}
