using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.CommandLineInterface
{
    /// <summary>
    /// Starts the command line as the README does (mono CommandLineInterface.exe ...), from a folder of
    /// its own holding the program, its config (plug-ins, report templates and the power-box tool in
    /// bin/) and a SUTs file whose SUT has the APS3 box, so that each test has its own SUTs file and
    /// results folder.
    /// </summary>
    public sealed class CommandLineTests : IDisposable
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cli-" + Guid.NewGuid().ToString("N"));

        public CommandLineTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(Bin, "CommandLineInterface.exe"), Path.Combine(_dir, "CommandLineInterface.exe"));
            File.WriteAllText(Path.Combine(_dir, "CommandLineInterface.exe.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                $"<add key=\"PluginsDir\" value=\"{Bin}\" />" +
                $"<add key=\"HTMLLogsFormatLocation\" value=\"{Path.Combine(Bin, "ReportFormats")}\" />" +
                $"<add key=\"SpreadSheetDefinitionFile\" value=\"{Path.Combine(Bin, "ReportFormats", "SpreadsheetDefinition.xml")}\" />" +
                $"<add key=\"APSSoftwareInstallationPath\" value=\"{Bin}\" />" +
                "</appSettings></configuration>");
            string suts = File.ReadAllText(Path.Combine(Bin, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
            int i = suts.IndexOf("    <Encrypted>", StringComparison.Ordinal);
            suts = suts.Substring(0, i) + "    <DeviceBlock><Aps><ProviderType>APS3</ProviderType></Aps></DeviceBlock>\n" + suts.Substring(i);
            File.WriteAllText(Path.Combine(_dir, "Suts.xml"), suts);
            File.WriteAllText(Path.Combine(_dir, "aps.state"), "PowerSource=AC\n");
        }

        private (int code, string output) Run(string args)
        {
            var info = new ProcessStartInfo("mono", "CommandLineInterface.exe " + args)
            {
                WorkingDirectory = _dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.EnvironmentVariables["MONO_PATH"] = Bin;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["APS_STATE"] = Path.Combine(_dir, "aps.state");
            using (Process p = Process.Start(info))
            {
                var error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(180000), "the command line did not end");
                return (p.ExitCode, output + error.Result);
            }
        }

        [Fact]
        public void HelpPrintsTheUsage()
        {
            var (code, output) = Run("-help");
            Assert.Equal(0, code);
            Assert.Contains("-sutimport \"SUT file path\"", output);
        }

        [Fact]
        public void VersionPrintsTheProgramVersion()
        {
            var (code, output) = Run("-version");
            Assert.Equal(0, code);
            Assert.Contains("Version: 1.0.0", output);
        }

        [Fact]
        public void SutsListsEverySutOfTheFile()
        {
            var (code, output) = Run("-suts");
            Assert.Equal(0, code);
            Assert.Contains("Name: ConfigTestSut", output);
            Assert.Contains("Name: ConfigTestConsole", output);
        }

        [Fact]
        public void ImportedSutsJoinTheSutsFileAndAMissingFileIsNamed()
        {
            string import = Path.Combine(_dir, "import.xml");
            File.WriteAllText(import, File.ReadAllText(Path.Combine(_dir, "Suts.xml")).Replace("ConfigTestSut", "ImportedSut").Replace("ConfigTestConsole", "ImportedConsole"));
            Run("-sutimport import.xml");
            string saved = File.ReadAllText(Path.Combine(_dir, "Suts.xml"));
            Assert.Contains("<UniqueName>ImportedSut</UniqueName>", saved);
            Assert.Contains("Name: ImportedSut", Run("-suts").output);

            var (code, output) = Run("-sutimport nothere.xml");
            Assert.Equal(2, code);
            Assert.Contains("File not found", output);
        }

        [Fact]
        public void PackageTestsListsTheTestCases()
        {
            File.Copy(Path.Combine(Bin, "TestData", "088_TestCasesLib", "UfsLuns.pkg"), Path.Combine(_dir, "UfsLuns.pkg"));
            var (code, output) = Run("-package UfsLuns.pkg -tests");
            Assert.Equal(0, code);
            Assert.Contains("UFS LUNs", output);
            Assert.Contains("Read the card, then one LUN's size", output);
        }

        [Fact]
        public void RunWritesTheHtmlAndSpreadsheetReports()
        {
            File.Copy(Path.Combine(Bin, "TestData", "088_TestCasesLib", "UfsLuns.pkg"), Path.Combine(_dir, "UfsLuns.pkg"));
            var (code, output) = Run("-package UfsLuns.pkg -sutselect ConfigTestSut -run -htmllog -spreadsheet -logspath logs");
            Assert.True(code == 0, output);
            Assert.Contains("Running test : UFS LUNs - Succeeded", output);

            string html = File.ReadAllText(Directory.GetFiles(Path.Combine(_dir, "logs"), "*.htm")[0]);
            Assert.Contains("UFS LUNs", html);
            Assert.Contains("status-box status-passed", html);
            Assert.DoesNotContain("status-box status-failed", html);
            Assert.Contains("Worksheet", File.ReadAllText(Directory.GetFiles(Path.Combine(_dir, "logs"), "*Spreadsheet.xls")[0]));
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
