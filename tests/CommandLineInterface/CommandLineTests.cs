using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests.CommandLineInterface
{
    /// <summary>
    /// Starts the command line as the README does (mono CommandLineInterface.exe ...), from a folder of
    /// its own holding the program, its report add-in, its config (plug-ins, prerequisite plug-ins,
    /// report templates and the power-box tool in bin/) and a SUTs file whose SUT has the APS3 box and
    /// an agent port, so that each test has its own SUTs file, settings and results folder.
    /// </summary>
    public sealed class CommandLineTests : IDisposable
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cli-" + Guid.NewGuid().ToString("N"));
        private const int AgentPort = 12350;

        public CommandLineTests()
        {
            Directory.CreateDirectory(_dir);
            foreach (string file in new[] { "CommandLineInterface.exe", "SystemConfigReportPlugin.dll", "ReportPluginInterface.dll" })
                File.Copy(Path.Combine(Bin, file), Path.Combine(_dir, file));
            File.WriteAllText(Path.Combine(_dir, "CommandLineInterface.exe.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                $"<add key=\"PluginsDir\" value=\"{Bin}\" />" +
                $"<add key=\"PrerequisitePluginsDir\" value=\"{Path.Combine(Bin, "Prerequisites")}\" />" +
                $"<add key=\"AutomationParametersXML\" value=\"{Path.Combine(Bin, "AutomationParameters.xml")}\" />" +
                $"<add key=\"HTMLLogsFormatLocation\" value=\"{Path.Combine(Bin, "ReportFormats")}\" />" +
                $"<add key=\"SpreadSheetDefinitionFile\" value=\"{Path.Combine(Bin, "ReportFormats", "SpreadsheetDefinition.xml")}\" />" +
                $"<add key=\"APSSoftwareInstallationPath\" value=\"{Bin}\" />" +
                "</appSettings></configuration>");
            string suts = File.ReadAllText(Path.Combine(Bin, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
            int i = suts.IndexOf("    <Encrypted>", StringComparison.Ordinal);
            suts = suts.Substring(0, i) + "    <DeviceBlock><Aps><ProviderType>APS3</ProviderType></Aps></DeviceBlock>\n" +
                $"    <ApplicationToolsBlock><Agent><CommunicationPort>{AgentPort}</CommunicationPort></Agent></ApplicationToolsBlock>\n" + suts.Substring(i);
            File.WriteAllText(Path.Combine(_dir, "Suts.xml"), suts);
            File.WriteAllText(Path.Combine(_dir, "aps.state"), "PowerSource=AC\n");
        }

        /// <param name="usbKey">The box's USB key, a folder the box stand-in mounts for the console: the
        /// command line then runs in a mount namespace of its own (unshare), where the mount shows.</param>
        /// <param name="typed">A line the operator types on the console (which a terminal the run starts
        /// shares), who ends the input once the line has come back.</param>
        private (int code, string output) Run(string args, string usbKey = null, string typed = null)
        {
            var info = new ProcessStartInfo(usbKey == null ? "mono" : "unshare", (usbKey == null ? "" : "-rm mono ") + "CommandLineInterface.exe " + args)
            {
                WorkingDirectory = _dir,
                UseShellExecute = false,
                RedirectStandardInput = typed != null,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.EnvironmentVariables["MONO_PATH"] = Bin;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["APS_STATE"] = Path.Combine(_dir, "aps.state");
            info.EnvironmentVariables["AMT_STATE"] = Path.Combine(Bin, "amt.ini");
            info.EnvironmentVariables["KEYBOARD_EMULATOR_LOG"] = Path.Combine(_dir, "keys.log");
            if (usbKey != null)
                info.EnvironmentVariables["APS_USB_KEY"] = usbKey;
            // The saved settings (-enable/-disable) go under the home folder.
            info.EnvironmentVariables["HOME"] = _dir;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(_dir, ".config");
            using (Process p = Process.Start(info))
            {
                var error = p.StandardError.ReadToEndAsync();
                string output = "";
                if (typed != null)
                {
                    p.StandardInput.WriteLine(typed);
                    p.StandardInput.Flush();
                    for (int c = 0; !output.EndsWith(typed) && (c = p.StandardOutput.Read()) >= 0;)
                        output += (char)c;
                    p.StandardInput.Close();
                }
                output += p.StandardOutput.ReadToEnd();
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

        /// <summary>Adds an entity to the SUTs file.</summary>
        private void AddSut(string entity)
        {
            string suts = Path.Combine(_dir, "Suts.xml");
            File.WriteAllText(suts, File.ReadAllText(suts).Replace("</ConfigRepository>", entity + "\n</ConfigRepository>"));
        }

        [Fact]
        public void SutsListsEverySutOfTheFileTxeToo()
        {
            AddSut("  <TxeEntity>\n    <EntityType>ConfigTxe.DataStructures.Entities.TxeEntity, ConfigTxe, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null</EntityType>\n" +
                "    <UniqueName>TxeSut</UniqueName>\n    <Role>SUT SYSTEM_MACHINE</Role>\n    <SystemBlock><OsData><HostNetworks><List><NetworkDetails><NetworkInterface>LAN</NetworkInterface>" +
                "<Address>127.0.0.1</Address></NetworkDetails></List><Default><NetworkInterface>LAN</NetworkInterface><Address>127.0.0.1</Address></Default></HostNetworks></OsData></SystemBlock>\n  </TxeEntity>");
            var (code, output) = Run("-suts");
            Assert.True(code == 0, output);
            Assert.Contains("Name: ConfigTestSut", output);
            Assert.Contains("Name: ConfigTestConsole", output);
            Assert.Contains("Name: TxeSut", output);
        }

        [Fact]
        public void SutSettingsShowTheSelectedSutAndAnUnknownSutIsNamed()
        {
            var (code, output) = Run("-sutsettings -sutselect ConfigTestSut");
            Assert.Equal(0, code);
            Assert.Contains("IP Address: 127.0.0.1", output);
            Assert.Contains("Provider: APS3", output);

            (code, output) = Run("-sutinfo -sutselect NoSuchSut");
            Assert.Equal(2, code);
            Assert.Contains("SUT \"NoSuchSut\" was not found", output);
        }

        [Fact]
        public void EnableAndDisableSwitchTheSavedSetting()
        {
            Assert.Contains("Include FWSTS Data Collection - Enabled", Run("-enable 1").output);
            Assert.Contains("Include FWSTS Data Collection - Already Enabled", Run("-enable 1").output);
            Assert.Contains("Include FWSTS Data Collection - Disabled", Run("-disable 1").output);
            var (code, output) = Run("-enable 3");
            Assert.Equal(2, code);
            Assert.Contains("Add a valid number - 3 not valid", output);
        }

        [Fact]
        public void TestMeConnReachesTheAmtOnlyAtItsAddressWithItsPassword()
        {
            var (code, output) = Run("-testmeconn -sutselect ConfigTestSut");
            Assert.True(code == 0, output);
            Assert.Contains("Test ME connectivity - LAN: Succeeded", output);

            // amt.ini names no AMT at 127.0.0.3; the admin's password is refused with another.
            string suts = File.ReadAllText(Path.Combine(_dir, "Suts.xml"));
            foreach (var (changed, fault) in new[] { (suts.Replace("127.0.0.1", "127.0.0.3"), "no route to host"), (suts.Replace("<Password>P@ssw0rd</Password>", "<Password>Wr0ngPass</Password>"), "Unauthorized") })
            {
                File.WriteAllText(Path.Combine(_dir, "Suts.xml"), changed);
                (code, output) = Run("-testmeconn -sutselect ConfigTestSut");
                Assert.True(code != 0, output);
                Assert.Contains("Test ME connectivity: Failed", output);
                Assert.Contains(fault, output);
            }
        }

        /// <summary>The run's reports (the per-test XML and the .htm) under logs/, as one text.</summary>
        private string Reports()
        {
            return string.Join("\n", Directory.GetFiles(Path.Combine(_dir, "logs"), "*.*", SearchOption.AllDirectories).Select(File.ReadAllText));
        }

        /// <summary>
        /// The ME is one engine seen through HECI and WS-Man: shipped provisioned, unprovisioned over
        /// WS-Man, then read as not provisioned over HECI; the FQDN step logs the name it sets.
        /// </summary>
        [Fact]
        public void UnprovisionOverWsManIsSeenOverHeci()
        {
            File.Copy(Path.Combine(Bin, "TestData", "PIConfiguration", "OneEngine.pkg"), Path.Combine(_dir, "OneEngine.pkg"));
            var (code, output) = Run("-package OneEngine.pkg -sutselect ConfigTestSut -run -htmllog -logspath logs");
            Assert.True(code == 0, output);
            string reports = Reports();
            Assert.Contains("Current Provisioning State is Completed", reports);
            Assert.Contains("Setting FQDN to lab-sut.test.local", reports);
            Assert.Contains("Current Provisioning State is NotStarted", reports);
        }

        /// <summary>
        /// The profile steps give the profile's name without its padding, so the HTML report is
        /// written; the SFDP version is read alone, from the start of the flash part's table.
        /// </summary>
        [Theory]
        [InlineData("PIICC", "IccProfiles.pkg", "Profile Name= Default")]
        [InlineData("PINewSpiFlash", "SfdpVersion.pkg", "SFDP Version has a value FF000106")]
        public void PackageStepReportsItsValue(string part, string package, string value)
        {
            File.Copy(Path.Combine(Bin, "TestData", part, package), Path.Combine(_dir, package));
            var (code, output) = Run("-package " + package + " -sutselect ConfigTestSut -run -htmllog -logspath logs");
            Assert.True(code == 0, output);
            Assert.Contains(value, Reports());
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(_dir, "logs"), "*.htm"));
        }

        /// <summary>
        /// The MEBx step restarts the SUT with the power box's button while the command line
        /// re-reads the box: each run ends with the SUT on again.
        /// </summary>
        [Fact]
        public void MebxConfigurationRestartEndsWithTheSutOn()
        {
            File.Copy(Path.Combine(Bin, "TestData", "PIEmulator", "MebxRestart.pkg"), Path.Combine(_dir, "MebxRestart.pkg"));
            // The key maps, beside the program.
            string maps = Directory.CreateDirectory(Path.Combine(_dir, "KeyboardEmulator")).FullName;
            foreach (string map in Directory.GetFiles(Path.Combine(Bin, "KeyboardEmulator")))
                File.Copy(map, Path.Combine(maps, Path.GetFileName(map)));
            File.WriteAllText(Path.Combine(_dir, "AutomationParameters.xml"), File.ReadAllText(Path.Combine(Bin, "AutomationParameters.xml"))
                .Replace("<Name>UseKeyboardEmmulator</Name><Value>false</Value>", "<Name>UseKeyboardEmmulator</Name><Value>true</Value>"));
            string config = Path.Combine(_dir, "CommandLineInterface.exe.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace(Path.Combine(Bin, "AutomationParameters.xml"), Path.Combine(_dir, "AutomationParameters.xml")));
            for (int run = 0; run < 4; run++)
            {
                var (code, output) = Run("-package MebxRestart.pkg -sutselect ConfigTestSut -run");
                Assert.True(code == 0, output);
                Assert.Contains("SystemState=S0", File.ReadAllText(Path.Combine(_dir, "aps.state")));
            }
            Assert.Contains("Ctrl+P", File.ReadAllText(Path.Combine(_dir, "keys.log")));
        }

        /// <summary>
        /// Runs the command line while the agent, started beside it as the README does, serves the
        /// SUT of the same SUTs file on its agent port.
        /// </summary>
        private T WithAgent<T>(Func<T> run)
        {
            foreach (string file in new[] { "PETSLocalAgent.exe", "PETSLocalAgent.exe.config" })
                File.Copy(Path.Combine(Bin, file), Path.Combine(_dir, file));
            var info = new ProcessStartInfo("mono", "PETSLocalAgent.exe")
            {
                WorkingDirectory = _dir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_PATH"] = Bin;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (File.Exists(Path.Combine(_dir, "me.ini")))
                info.EnvironmentVariables["HECI_ME_STATE"] = Path.Combine(_dir, "me.ini"); // the SUT's ME state a test gives
            using (Process agent = Process.Start(info))
            {
                try
                {
                    Assert.Contains("listening", agent.StandardOutput.ReadLine());
                    agent.StandardOutput.ReadToEndAsync(); // what Mono's WCF prints of failed calls must not fill the pipe
                    return run();
                }
                finally
                {
                    agent.StandardInput.Close();
                    agent.WaitForExit(20000);
                }
            }
        }

        /// <summary>
        /// The SUT has no WLAN: the command passes when the LAN ping, the agent and its version do.
        /// </summary>
        [Fact]
        public void TestConnReachesTheAgent()
        {
            var (code, output) = WithAgent(() => Run("-testconn -sutselect ConfigTestSut"));
            Assert.True(code == 0, output);
            Assert.Contains("Ping local agent host - LAN: Succeeded", output);
            Assert.Contains("Verify communication with Local Agent: Succeeded", output);
            Assert.Contains("Local Agent version matches to PETS version: Succeeded", output);
        }

        /// <summary>
        /// -sutinfo reads the SUT over the agent: its ME information, handing the agent the firmware
        /// generation of the SUT's platform in SupportedPlatforms.xml (that of the agent's MEInfo tool,
        /// which reports the SUT's ME state), also for its WLAN host network, and its platform
        /// information, which opens a connection inside another; -getdeepsx saves the power source the
        /// agent reads (no battery in the WMI stand-in: AC).
        /// </summary>
        [Fact]
        public void SutInfoAndDeepSxAskTheAgent()
        {
            File.Copy(Path.Combine(Bin, "SupportedPlatforms.xml"), Path.Combine(_dir, "SupportedPlatforms.xml"));
            string tool = Path.Combine("Extensions", "Bin", "MEInfo", "15.x");
            Directory.CreateDirectory(Path.Combine(_dir, tool));
            foreach (string file in Directory.GetFiles(Path.Combine(Bin, tool)))
                File.Copy(file, Path.Combine(_dir, tool, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(_dir, "me.ini"), Regex.Replace(Regex.Replace(File.ReadAllText(Path.Combine(Bin, "me.ini")),
                "(?m)^ProvisioningState = .*$", "ProvisioningState = 2"), "(?m)^FwVersion = .*$", "FwVersion = 15.0.41.2200"));
            string suts = Path.Combine(_dir, "Suts.xml");
            File.WriteAllText(suts, new Regex("<List>").Replace(File.ReadAllText(suts).Replace("<SystemBlock>", "<SystemBlock><PlatformData><Platform>TigerLake</Platform></PlatformData>"),
                "<List><NetworkDetails><NetworkInterface>WLAN</NetworkInterface><Address>127.0.0.1</Address></NetworkDetails>", 1)); // its host networks
            var (info, deepSx) = WithAgent(() => (Run("-sutinfo -sutselect ConfigTestSut"), Run("-getdeepsx -sutselect ConfigTestSut")));
            Assert.True(info.code == 0, info.output);
            Assert.Contains("Firmware Version: 15.0.41.2200", info.output);
            Assert.Contains("Configuration State: Completed", info.output);
            Assert.Contains("MEBx Version: 15.0.0.1", info.output);
            Assert.Contains("WLAN Driver Version:", info.output);
            Assert.Contains("MEI Driver Version: 2306.4.3.0", info.output);
            Assert.Contains("OS Version: 10.0.19045", info.output);
            Assert.True(deepSx.code == 0, deepSx.output);
            Assert.Contains("Low Power Source Policy: AC", deepSx.output);
        }

        [Fact]
        public void AllTestStepsListsThePluginStepsWithTheirParameters()
        {
            var (code, output) = Run("-allteststeps");
            Assert.Equal(0, code);
            Assert.Contains("Name: PIUFS.getlunparamvalue", output);
            Assert.Contains("\tLUNId", output);
        }

        [Fact]
        public void ImportedSutsJoinTheSutsFileAndAMissingFileIsNamed()
        {
            string import = Path.Combine(_dir, "import.xml");
            File.WriteAllText(import, File.ReadAllText(Path.Combine(_dir, "Suts.xml")).Replace("ConfigTestSut", "ImportedSut").Replace("ConfigTestConsole", "ImportedConsole"));
            Assert.Equal(0, Run("-sutimport import.xml").code);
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
            File.Copy(Path.Combine(Bin, "TestData", "TestCasesLib", "UfsLuns.pkg"), Path.Combine(_dir, "UfsLuns.pkg"));
            var (code, output) = Run("-package UfsLuns.pkg -tests");
            Assert.Equal(0, code);
            Assert.Contains("UFS LUNs", output);
            Assert.Contains("Read the card, then one LUN's size", output);
        }

        [Fact]
        public void TestStepsListsTheStepsOfOneTest()
        {
            UsePackage("Luns.pkg");
            var (code, output) = Run("-package Luns.pkg -teststeps \"LUN 1\"");
            Assert.Equal(0, code);
            Assert.Contains("Test steps list in test LUN 1", output);
            Assert.Contains("Name: PIUFS.GetLunParamValue", output);
        }

        [Fact]
        public void RunTestRunsThatTestAlone()
        {
            UsePackage("Luns.pkg");
            var (code, output) = Run("-package Luns.pkg -sutselect ConfigTestSut -runtest \"LUN 1\"");
            Assert.True(code == 0, output);
            Assert.Contains("Running test : LUN 1 - Succeeded", output);
            Assert.DoesNotContain("LUN 7", output);
        }

        /// <summary>
        /// A subtest runs its own steps only: the card is read by subtest Card, so subtest Size alone
        /// finds no card to read the LUN from.
        /// </summary>
        [Fact]
        public void RunSubtestRunsOnlyTheStepsOfThatSubtest()
        {
            UsePackage("Luns.pkg");
            var (code, output) = Run("-package Luns.pkg -sutselect ConfigTestSut -testcase \"LUN 1\" -runsubtest Card");
            Assert.True(code == 0, output);
            Assert.Contains("Running test : LUN 1 - Succeeded", output);

            (code, output) = Run("-package Luns.pkg -sutselect ConfigTestSut -testcase \"LUN 1\" -runsubtest Size");
            Assert.Equal(1, code);
            Assert.Contains("Running test : LUN 1 - Failed", output);

            (code, output) = Run("-package Luns.pkg -sutselect ConfigTestSut -testcase \"LUN 1\" -runsubtest Size -failurebehavior NextTest");
            Assert.Equal(2, code);
            Assert.Contains("not supported for running a subtest", output);
        }

        [Fact]
        public void RepeatRunsEachTestThatManyTimes()
        {
            UsePackage("Luns.pkg");
            var (code, output) = Run("-package Luns.pkg -sutselect ConfigTestSut -runtest \"LUN 1\" -repeat 2");
            Assert.True(code == 0, output);
            Assert.Single(Directory.GetFiles(Path.Combine(_dir, "Results"), "LUN%201_Iteration2.xml", SearchOption.AllDirectories));

            Assert.Contains("Repeat must be a number", Run("-package Luns.pkg -sutselect ConfigTestSut -run -repeat two").output);
        }

        /// <summary>
        /// -sutselect names the SUT that is not the file's selected one, before -package: the step
        /// works on that SUT, the report names it, and the run is named after the package.
        /// </summary>
        [Fact]
        public void RunUsesTheSutOfSutSelectAndIsNamedAfterThePackage()
        {
            string suts = File.ReadAllText(Path.Combine(_dir, "Suts.xml"));
            int start = suts.IndexOf("  <MeEntity>", StringComparison.Ordinal);
            AddSut(suts.Substring(start, suts.IndexOf("</MeEntity>", StringComparison.Ordinal) + "</MeEntity>".Length - start)
                .Replace("ConfigTestSut", "OtherSut").Replace("<Selected>true</Selected>", "<Selected>false</Selected>"));
            UsePackage("SelectedSut.pkg");
            var (code, output) = Run("-sutselect OtherSut -package SelectedSut.pkg -run -htmllog");
            Assert.True(code == 0, output);
            string report = Assert.Single(Directory.GetDirectories(Path.Combine(_dir, "Results"), "SelectedSut_*"));
            Assert.Contains("Working on SUT: OtherSut", File.ReadAllText(Path.Combine(report, "SUT%20record.xml")));
            string html = File.ReadAllText(Directory.GetFiles(report, "*.htm").Single());
            Assert.Contains("OtherSut", html);
            Assert.DoesNotContain("ConfigTestSut", html);
        }

        /// <summary>
        /// Each test of the package fails its step A2 in subtest A (then A3; subtest B: B1) in each of
        /// two iterations. Its failure behaviour (Inherit: the package's NextIteration) decides which
        /// later steps run; those that did not run are reported not run, not failed.
        /// </summary>
        [Fact]
        public void FailureBehaviorsSkipTheRestOfTheSubtestIterationOrTest()
        {
            UsePackage("FailureBehaviors.pkg");
            var (code, output) = Run("-package FailureBehaviors.pkg -sutselect ConfigTestSut -run -htmllog");
            Assert.True(code == 1, output);
            string report = Assert.Single(Directory.GetDirectories(Path.Combine(_dir, "Results"), "FailureBehaviors_*"));
            string Ran(string test, int iteration)
            {
                string file = Path.Combine(report, $"{test}_Iteration{iteration}.xml");
                return File.Exists(file) ? string.Join(" ", XDocument.Load(file).Descendants("TestBlock")
                    .Where(s => (string)s.Element("Status") == "Done").Select(s => (string)s.Element("Description"))) : "none";
            }
            Assert.Equal(new[] { "A1 A2 B1", "A1 A2 B1" }, new[] { Ran("NextSubTest", 1), Ran("NextSubTest", 2) });
            Assert.Equal(new[] { "A1 A2", "A1 A2" }, new[] { Ran("NextIteration", 1), Ran("NextIteration", 2) });
            Assert.Equal(new[] { "A1 A2", "none" }, new[] { Ran("NextTest", 1), Ran("NextTest", 2) });
            Assert.Equal(new[] { "A1 A2", "A1 A2" }, new[] { Ran("Inherit", 1), Ran("Inherit", 2) });
            // In the .htm the steps that did not run (A3 of the seven iterations, B1 of five) are not run.
            string html = File.ReadAllText(Directory.GetFiles(report, "*.htm").Single());
            Assert.Equal(12, html.Split(new[] { "status-box status-deselected" }, StringSplitOptions.None).Length - 1);
        }

        /// <summary>
        /// With the power trace on, a failed step waits the shipped TotalDelayAfterFail with the
        /// trace's records in its log, and the run goes on to the next test.
        /// </summary>
        [Fact]
        public void FailedStepUnderThePowerTraceWaitsAndTheRunGoesOn()
        {
            File.Copy(Path.Combine(Bin, "GeneralParameters.xml"), Path.Combine(_dir, "GeneralParameters.xml"));
            string suts = Path.Combine(_dir, "Suts.xml");
            File.WriteAllText(suts, File.ReadAllText(suts).Replace("</ProviderType>", "</ProviderType><APSRefreshEnabled>true</APSRefreshEnabled>"));
            UsePackage("FailureUnderTrace.pkg");
            var (code, output) = Run("-package FailureUnderTrace.pkg -sutselect ConfigTestSut -run -failurebehavior NextStep");
            Assert.True(code == 1, output);
            Assert.Contains("Running test : Missing - Failed", output);
            string report = Assert.Single(Directory.GetDirectories(Path.Combine(_dir, "Results")));
            string failed = File.ReadAllText(Path.Combine(report, "Missing.xml"));
            Assert.Contains("Adding additional delay after failure", failed);
            Assert.Contains("<Action>Intel® APS Trace</Action>", failed);
            Assert.Contains("<Result>42</Result>", File.ReadAllText(Path.Combine(report, "Convert.xml")));
            Assert.True(File.Exists(Path.Combine(report, "RunReport.xml")));
        }

        [Fact]
        public void FailureBehaviorStopEndsTheRunAtTheFirstFailedTest()
        {
            UsePackage("Luns.pkg");
            var (code, output) = Run("-package Luns.pkg -sutselect ConfigTestSut -run -failurebehavior Stop");
            Assert.Equal(1, code);
            Assert.Contains("Running test : LUN 7 - Failed", output);
            Assert.Contains("Will not continue running tests since failure behavior is Stop", output);
            Assert.DoesNotContain("Running test : LUN 1", output);

            (code, output) = Run("-package Luns.pkg -sutselect ConfigTestSut -run -failurebehavior Sometimes");
            Assert.Equal(2, code);
            Assert.Contains("Failure behavior entered is not supported", output);
        }

        /// <summary>
        /// The power steps press the box's buttons and switch its power source, and the polling
        /// steps see each change: the command line keeps the box's readings fresh.
        /// </summary>
        [Fact]
        public void PollingStepsSeeTheBoxChangeState()
        {
            File.Copy(Path.Combine(Bin, "TestData", "PIPower", "PowerSteps.pkg"), Path.Combine(_dir, "PowerSteps.pkg"));
            var (code, output) = Run("-package PowerSteps.pkg -sutselect ConfigTestSut -run");
            Assert.True(code == 0, output);
            Assert.Contains("Running test : Power steps - Succeeded", output);
            Assert.Contains("SystemState=S5", File.ReadAllText(Path.Combine(_dir, "aps.state")));
        }

        /// <summary>
        /// The SOL step boots the SUT into its BIOS setup over SOL with the terminal program on the
        /// host's serial console: what the operator types comes back once, and closing the terminal
        /// ends the step.
        /// </summary>
        [Fact]
        public void SolStepKeepsTheTerminalOnTheHostConsoleUntilItIsClosed()
        {
            foreach (string file in new[] { Path.Combine("TestData", "PIRedirection", "Sol.pkg"), "putty.exe" })
                File.Copy(Path.Combine(Bin, file), Path.Combine(_dir, Path.GetFileName(file)));
            var (code, output) = Run("-package Sol.pkg -sutselect ConfigTestSut -run", typed: "exit setup");
            Assert.True(code == 0, output);
            Assert.Single(output.Split('\n'), line => line.Contains("exit setup"));
        }

        /// <summary>
        /// The USB key steps move the key to the SUT and back with the box's USB switch, after finding
        /// which output is the console's by the drive the key adds there.
        /// </summary>
        [Fact]
        public void UsbKeyStepsMoveTheKeyWithTheBoxSwitch()
        {
            File.Copy(Path.Combine(Bin, "TestData", "UsbManager", "UsbKey.pkg"), Path.Combine(_dir, "UsbKey.pkg"));
            string key = Directory.CreateDirectory(Path.Combine(_dir, "usbkey")).FullName;
            File.WriteAllText(Path.Combine(_dir, "aps.state"), "UsbSwitch=Out1\nConsoleOut=Out2\n");
            var (code, output) = Run("-package UsbKey.pkg -sutselect ConfigTestSut -run", key);
            Assert.True(code == 0, output);
            Assert.Contains("UsbSwitch=Out2", File.ReadAllText(Path.Combine(_dir, "aps.state")));
        }

        /// <summary>
        /// Identifying the USB key's path while the key is on the SUT takes it to the console,
        /// where the drive it names is.
        /// </summary>
        [Fact]
        public void UsbKeyPathStepTakesTheKeyToTheConsole()
        {
            File.Copy(Path.Combine(Bin, "TestData", "UsbManager", "UsbKeyPath.pkg"), Path.Combine(_dir, "UsbKeyPath.pkg"));
            string key = Directory.CreateDirectory(Path.Combine(_dir, "usbkey")).FullName;
            File.WriteAllText(Path.Combine(_dir, "aps.state"), "UsbSwitch=Out1\nConsoleOut=Out2\n");
            Run("-package UsbKeyPath.pkg -sutselect ConfigTestSut -run", key);
            Assert.Contains("UsbSwitch=Out2", File.ReadAllText(Path.Combine(_dir, "aps.state")));
        }

        private void UsePackage(string name)
        {
            File.Copy(Path.Combine(Bin, "TestData", "CommandLineInterface", name), Path.Combine(_dir, name));
        }

        [Fact]
        public void RunWritesTheHtmlAndSpreadsheetReports()
        {
            File.Copy(Path.Combine(Bin, "TestData", "TestCasesLib", "UfsLuns.pkg"), Path.Combine(_dir, "UfsLuns.pkg"));
            var (code, output) = Run("-package UfsLuns.pkg -sutselect ConfigTestSut -run -htmllog -spreadsheet -logspath logs");
            Assert.True(code == 0, output);
            Assert.Contains("Running test : UFS LUNs - Succeeded", output);

            string html = File.ReadAllText(Directory.GetFiles(Path.Combine(_dir, "logs"), "*.htm")[0]);
            Assert.Contains("UFS LUNs", html);
            Assert.Contains("status-box status-passed", html);
            Assert.DoesNotContain("status-box status-failed", html);
            // The sections of the SUT's report plug-in (086).
            Assert.Contains("SUT Overview", html);
            Assert.Contains("Intel(R) APS 3", html);
            Assert.Contains("Worksheet", File.ReadAllText(Directory.GetFiles(Path.Combine(_dir, "logs"), "*Spreadsheet.xls")[0]));
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
