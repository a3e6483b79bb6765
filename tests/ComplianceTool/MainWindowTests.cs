using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>
    /// Starts the main window as the README does (mono ComplianceTool.exe ...) from a folder of its
    /// own (its config points at the plug-ins, report templates and power-box tool in bin/), on the
    /// display the tests run in. The SUTs file holds ConfigTestSut with its APS3 box and a platform;
    /// the package reads a UFS card with PIUFS and needs no device. The automated run (-run) shows
    /// no boxes: its messages go to the console and it ends by itself.
    /// </summary>
    public sealed class MainWindowTests : IDisposable
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "mainwin-" + Guid.NewGuid().ToString("N"));

        public MainWindowTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(Bin, "ComplianceTool.exe"), Path.Combine(_dir, "ComplianceTool.exe"));
            File.WriteAllText(Path.Combine(_dir, "ComplianceTool.exe.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                $"<add key=\"PluginsDir\" value=\"{Bin}\" />" +
                $"<add key=\"PrerequisitePluginsDir\" value=\"{Path.Combine(Bin, "Prerequisites")}\" />" +
                $"<add key=\"AutomationParametersXML\" value=\"{Path.Combine(Bin, "AutomationParameters.xml")}\" />" +
                $"<add key=\"HTMLLogsFormatLocation\" value=\"{Path.Combine(Bin, "ReportFormats")}\" />" +
                $"<add key=\"APSSoftwareInstallationPath\" value=\"{Bin}\" />" +
                "</appSettings></configuration>");
            string suts = File.ReadAllText(Path.Combine(Bin, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
            int i = suts.IndexOf("    <Encrypted>", StringComparison.Ordinal);
            suts = suts.Substring(0, i) + "    <DeviceBlock><Aps><ProviderType>APS3</ProviderType></Aps></DeviceBlock>\n" + suts.Substring(i);
            // The window runs nothing on a SUT whose platform settings are all unset (it takes it for no SUT).
            suts = suts.Replace("<SystemBlock>\n      <NetworkSkuData>", "<SystemBlock>\n      <PlatformData><Platform>Pets2</Platform></PlatformData>\n      <NetworkSkuData>");
            File.WriteAllText(Path.Combine(_dir, "Suts.xml"), suts);
            File.WriteAllText(Path.Combine(_dir, "aps.state"), "PowerSource=AC\n");
            File.Copy(Path.Combine(Bin, "TestData", "TestCasesLib", "UfsLuns.pkg"), Path.Combine(_dir, "UfsLuns.pkg"));
        }

        private (int code, string output) Run(string args, string program = "ComplianceTool.exe")
        {
            var info = new ProcessStartInfo("mono", program + " " + args)
            {
                WorkingDirectory = _dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.EnvironmentVariables["MONO_PATH"] = Bin;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["APS_STATE"] = Path.Combine(_dir, "aps.state");
            info.EnvironmentVariables["AMT_STATE"] = Path.Combine(Bin, "amt.ini");
            info.EnvironmentVariables["HOME"] = _dir;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(_dir, ".config");
            using (Process p = Process.Start(info))
            {
                var error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(180000))
                {
                    p.Kill();
                    Assert.True(false, "the window did not end: " + output);
                }
                return (p.ExitCode, output + error.Result);
            }
        }

        [Fact]
        public void RunOpensSutAndPackageRunsItAndWritesItsReport()
        {
            var (code, output) = Run("-run -package UfsLuns.pkg -sut ConfigTestSut");

            Assert.Equal(0, code);
            Assert.Contains("Information: Test Completed", output);
            string report = Directory.GetDirectories(Path.Combine(_dir, "Results")).Single();
            Assert.Contains("<Value>ConfigTestSut</Value>", File.ReadAllText(Path.Combine(report, "RunReport.xml")));
            string testCase = File.ReadAllText(Path.Combine(report, "UFS%20LUNs.xml"));
            Assert.Contains("ReadCardInfo", testCase);
            Assert.Contains("GetLunParamValue", testCase);
        }

        [Fact]
        public void RunOnUnknownSutEndsWithItsErrorOnTheConsole()
        {
            var (code, output) = Run("-run -package UfsLuns.pkg -sut NoSuchSut");

            Assert.Contains("AutomatedGui failed to run.\nThe selected SUT does not exist", output);
            Assert.Empty(Directory.GetDirectories(Path.Combine(_dir, "Results")));
        }

        [Fact]
        public void RunOfMissingPackageEndsSayingWhy()
        {
            var (code, output) = Run("-run -package Missing.pkg -sut ConfigTestSut");

            Assert.Equal(0, code);
            Assert.Contains("Unable to load package:\nCould not find package file", output);
            Assert.Contains("No test is selected for running", output);
        }

        /// <summary>The page titled so in the open SUT editor.</summary>
        private static Control Page(string title)
        {
            return WindowDriver.Dialog<ConfigLayout.UI.ConfigTabs>().Controls.OfType<TabControl>().Single()
                .TabPages.Cast<TabPage>().Single(t => t.Text == title);
        }

        private static void Type(string page, string box, string text)
        {
            WindowDriver.Find<TextBox>(Page(page), box).Text = text;
        }

        /// <summary>Clicks the editor's Save after the current step returns (a refusal shows a message).</summary>
        private static bool Save()
        {
            var editor = WindowDriver.Dialog<ConfigLayout.UI.ConfigTabs>();
            editor.BeginInvoke(new Action(editor.ButtonSave.PerformClick));
            return true;
        }

        /// <summary>
        /// In the window started with no SUTs file, SUT Management opens the editor on a new SUT: saved
        /// without a name it is refused, then without a platform, then saved with its name, platform, host and power box.
        /// </summary>
        private static void NewSutInSutManagement()
        {
            const string NAMING = "Simple Sut Configuration (No FW)", HOST = "General Host Settings";
            string refused = null;
            try
            {
                WindowDriver.Run(null,
                    () => WindowDriver.Click("toolStripSutManageItem"),
                    () =>
                    {
                        var editor = WindowDriver.Dialog<ConfigLayout.UI.ConfigTabs>();
                        if (editor == null)
                        {
                            return false;
                        }
                        Assert.Equal("SUT Configuration - New SUT", editor.Text);
                        foreach (string page in new[] { NAMING, HOST })
                        {
                            Assert.Equal("12000", WindowDriver.Find<TextBox>(Page(page), "tb_Port").Text);
                            Type(page, "tb_UserName", "osadmin");
                            Type(page, "tb_pwd", "OsPass01!");
                        }
                        Type(NAMING, "tb_wirelessAddress", "127.0.0.1");
                        Type(HOST, "tb_wiredAddress", "127.0.0.1");
                        WindowDriver.Find<RadioButton>(Page("PETS Power Provider"), "rb_APS3").Checked = true;
                        return Save();
                    },
                    () => WindowDriver.CloseMessage(text => refused = text),
                    () =>
                    {
                        Type(NAMING, "tb_Name", "NewSut");
                        return Save();
                    },
                    () => WindowDriver.CloseMessage(text => refused += "; " + text),
                    () =>
                    {
                        var platforms = WindowDriver.Find<ComboBox>(Page("Platform"), "cb_Platform");
                        platforms.SelectedItem = platforms.Items.Cast<Utils.PlatfromDefinitions.SupportedPlatform>().Single(p => p.Title == "Tiger Lake");
                        WindowDriver.Find<ComboBox>(Page("Platform"), "cb_MeSize").SelectedItem = Enum.Parse(typeof(PetsPowerDataStructure.PlatformSize), (string)AppDomain.CurrentDomain.GetData("size"));
                        if ((string)AppDomain.CurrentDomain.GetData("size") == "RB2")
                        {
                            Type("Intel® ME Settings", "tb_UserName", "meadmin");
                            Type("Intel® ME Settings", "tb_pwd", "MePass01!");
                            Type("Intel® ME Settings", "tb_address", "127.0.0.1");
                        }
                        return Save();
                    },
                    () =>
                    {
                        if (ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("NewSut") == null)
                        {
                            return false;
                        }
                        var editor = WindowDriver.Dialog<ConfigLayout.UI.ConfigTabs>();
                        editor.ChangedValues = false;
                        editor.Close();
                        return true;
                    },
                    () => Application.OpenForms.Cast<Form>().All(f => f == WindowDriver.Window || !f.Visible));
                AppDomain.CurrentDomain.SetData("refused", refused);
            }
            catch (Exception ex)
            {
                // Handed back as text: the test's exceptions do not cross domains.
                AppDomain.CurrentDomain.SetData("failure", ex.ToString());
            }
        }

        /// <summary>A consumer SUT gets no ME user; an RB2 SUT gets it on the ME settings page its size brings.</summary>
        [Theory]
        [InlineData("Consumer")]
        [InlineData("RB2")]
        public void NewSutIsNamedInSutManagementAndLoadedByTheRestartedProgram(string size)
        {
            // The window runs in a domain of its own that reads the program's settings file, as the program does.
            AppDomain window = AppDomain.CreateDomain("window", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = Path.Combine(Bin, "ComplianceTool.exe.config") });
            window.SetData("size", size);
            window.DoCallBack(NewSutInSutManagement);
            string failure = (string)window.GetData("failure"), refused = (string)window.GetData("refused");
            AppDomain.Unload(window);
            Assert.Null(failure);
            Assert.Equal("Invalid values: SUT name is required; Invalid values: Select the SUT's platform", refused);

            ConfigCore.ConfigEngine.ConfigRepository.Instance.UpdateSingleton();
            var sut = (ConfigMe.DataStructure.Entiteis.MeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("NewSut");
            Assert.Equal(12000, sut.ApplicationToolsBlock.Agent.CommunicationPort);
            Assert.Equal(PetsPowerDataStructure.PowerProviderType.APS3, sut.DeviceBlock.Aps.ProviderType);
            Assert.Equal("127.0.0.1", sut.SystemBlock.OsData.HostNetworks.Default.Address);
            Assert.Equal(ConfigCore.DataStructure.Info.NetworkInterface.LAN, sut.SystemBlock.OsData.HostNetworks.Default.NetworkInterface);
            Assert.Equal(APSCommon.General.PlatformVersion.TigerLake, sut.SystemBlock.PlatformData.Platform);

            // The program started again loads the SUTs file and runs a package on the new SUT.
            File.Copy(Utils.Configuration.AppConfig.SutsFile, Path.Combine(_dir, "Suts.xml"), true);
            var (code, output) = Run("-run -package UfsLuns.pkg -sut NewSut");

            Assert.Equal(0, code);
            Assert.DoesNotContain("Error", output);
            Assert.Contains("Information: Test Completed", output);
            string report = Directory.GetDirectories(Path.Combine(_dir, "Results")).Single();
            Assert.Contains("<Value>NewSut</Value>", File.ReadAllText(Path.Combine(report, "RunReport.xml")));
            Assert.Contains("ReadCardInfo", File.ReadAllText(Path.Combine(report, "UFS%20LUNs.xml")));

            // So does the command line, whose report has the SUT's sections (the ME settings with the ME user for RB2).
            foreach (string file in new[] { "CommandLineInterface.exe", "SystemConfigReportPlugin.dll", "ReportPluginInterface.dll" })
                File.Copy(Path.Combine(Bin, file), Path.Combine(_dir, file));
            File.Copy(Path.Combine(_dir, "ComplianceTool.exe.config"), Path.Combine(_dir, "CommandLineInterface.exe.config"));
            Directory.Delete(Path.Combine(_dir, "Results"), true);
            (code, output) = Run("-package UfsLuns.pkg -sutselect NewSut -run", "CommandLineInterface.exe");
            Assert.True(code == 0, output);
            string runReport = File.ReadAllText(Directory.GetFiles(Path.Combine(_dir, "Results"), "RunReport.xml", SearchOption.AllDirectories).Single());
            Assert.Contains("<Title>System Information</Title>", runReport);
            Assert.Equal(size == "RB2", runReport.Contains("<Title>Intel® ME Settings</Title>") && runReport.Contains("<Value>meadmin</Value>"));
        }

        [Fact]
        public void RunWithoutSutPrintsWhatIsMissingAndOpensNoWindow()
        {
            var (code, output) = Run("-run -package UfsLuns.pkg");

            Assert.Contains("Missing -sut and/or the following sut name argument.", output);
            Assert.DoesNotContain("Missing -package", output);
            Assert.Contains("Usage:", output);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
