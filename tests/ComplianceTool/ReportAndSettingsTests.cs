using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using APSCommon.General;
using ComplianceTool;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Info;
using Utils;
using Xunit;
using static Tests.MainWindow.WindowDriver;

namespace Tests.MainWindow
{
    /// <summary>
    /// The reports of a run (the report list, a step's report, export) and the settings the
    /// window edits: the general parameters and the automation answers.
    /// </summary>
    public class ReportAndSettingsTests
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>In the report list, the run's report (its folder) is checked and exported.</summary>
        private static Func<bool> ExportChecked(Func<string> report) => () =>
        {
            LogViewer viewer = Dialog<LogViewer>();
            if (viewer == null)
            {
                return false;
            }
            CheckedListBox list = Find<CheckedListBox>(viewer, "lstReports");
            int run = list.Items.IndexOf(new LogNode { DirName = report() });
            Assert.True(run >= 0, "the run is not listed");
            // A click in the check box column of the row.
            typeof(LogViewer).GetProperty("auth", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewer, true);
            list.SetItemChecked(run, true);
            viewer.updateSelectedItem();
            Button export = Find<Button>(viewer, "btnExport");
            viewer.BeginInvoke(new Action(export.PerformClick));
            return true;
        };

        /// <summary>The export dialog writes to the target folder in the formats named (their buttons).</summary>
        private static Func<bool> ExportAs(string target, params string[] formats) => () =>
        {
            ExportReportFormatForm dialog = Dialog<ExportReportFormatForm>();
            if (dialog == null)
            {
                return false;
            }
            // As the folder browser sets it; choosing the format checks the form.
            Find<TextBox>(dialog, "txtTargetDir").Text = target;
            foreach (string format in formats)
            {
                Find<RadioButton>(dialog, format).Checked = true;
            }
            Button ok = Find<Button>(dialog, "btnOk");
            dialog.BeginInvoke(new Action(ok.PerformClick));
            return true;
        };

        [Fact]
        public void RunsReportIsListedItsStepShownAndExported()
        {
            string target = Path.Combine(Path.GetTempPath(), "mainwin-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(target);
            string report = null;
            try
            {
                Run(Package("UfsLuns.pkg"),
                    () => TestGrid.RowCount == 1 && Click("btnRun"),
                    () => CloseMessage(text => Assert.Equal("Test Completed", text)),
                    () =>
                    {
                        report = Get<Reports.IReport>("_report").ReportDirectory;
                        TestGrid.Rows[0].Selected = true;
                        StepGrid.ClearSelection();
                        StepGrid.Rows[3].Selected = true;
                        return Click("toolStripMenuItemReport");
                    },
                    () =>
                    {
                        LogTcViewer viewer = Dialog<LogTcViewer>();
                        if (viewer == null)
                        {
                            return false;
                        }
                        TreeNode step = viewer.Controls.OfType<TreeView>().Single().SelectedNode;
                        Assert.Equal(new[] { "ID: 4", "Name: ReadCardInfo" }, step.Nodes.Cast<TreeNode>().Take(2).Select(n => n.Text));
                        viewer.Close();
                        return Click("btnReport");
                    },
                    ExportChecked(() => report),
                    ExportAs(target, "rdbXMLFormat", "rdbHTMLFormat"),
                    () => CloseMessage(text => Assert.Equal("The selected log directory has been exported successfully.", text)),
                    () =>
                    {
                        string name = Path.GetFileName(report);
                        string html = File.ReadAllText(Path.ChangeExtension(Path.Combine(target, name, name), "htm"));
                        Assert.Contains("UFS LUNs", html);
                        Assert.Contains("ConfigTestSut", html);
                        return true;
                    });
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }

        /// <summary>
        /// A run stopped in the second step of a sub-test whose first step passed: the exported
        /// spreadsheet's PreWork sheet gives the sub-test as aborted.
        /// </summary>
        [Fact]
        public void SubTestStoppedAfterItsFirstStepIsExportedAsAborted()
        {
            string target = Path.Combine(Path.GetTempPath(), "mainwin-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(target);
            string package = Path.Combine(Path.GetDirectoryName(Package("UfsLuns.pkg")), "SubTest.pkg");
            File.WriteAllText(package, "<Package><Testcases><Testcase name=\"SubTest\" description=\"\"><Testblocks>" +
                "<Testblock name=\"Test\" plugin=\"PIGeneral\" subTestName=\"Preparation\"><Parameters><Parameter name=\"Delay\" value=\"100\" /></Parameters></Testblock>" +
                "<Testblock name=\"CheckForExitAsync\" plugin=\"PIGeneral\"><Parameters><Parameter name=\"TimeOut\" value=\"20000\" /></Parameters></Testblock>" +
                "</Testblocks></Testcase></Testcases></Package>");
            DateTime waiting = DateTime.MaxValue;
            try
            {
                Run(package,
                    () => TestGrid.RowCount == 1 && Click("btnRun"),
                    () =>
                    {
                        waiting = DateTime.Now;
                        return TestCasesLib.TestCaseManager.Instance.TestCases[0].TestBlocks[1].CurrentStatus == Intel.PeTS.TDK.Status.INPROGRESS;
                    },
                    () => DateTime.Now > waiting.AddSeconds(2) && Click("btnAbort"),
                    () => Get<Button>("btnRun").Enabled && Click("btnReport"),
                    ExportChecked(() => Get<Reports.IReport>("_report").ReportDirectory),
                    ExportAs(target, "rdbXSLFormat"),
                    () => CloseMessage(text => Assert.Equal("The selected log directory has been exported successfully.", text)),
                    () =>
                    {
                        XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
                        XDocument sheet = XDocument.Load(Directory.GetFiles(target, "*Spreadsheet.xls", SearchOption.AllDirectories).Single());
                        XElement preWork = sheet.Descendants(ss + "Worksheet").Single(w => (string)w.Attribute(ss + "Name") == "PreWork");
                        string[] subTest = preWork.Descendants(ss + "Row").Select(r => r.Elements(ss + "Cell").Select(c => (string)c.Element(ss + "Data")).ToArray())
                            .Single(cells => cells.Length > 3 && cells[1] == "Preparation");
                        Assert.Equal("Aborted", subTest[3]);
                        return true;
                    });
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }

        [Fact]
        public void GeneralParameterIsEditedInItsDialogAndAStepWaitsIt()
        {
            string file = Path.Combine(Bin, GeneralParameters.FileName);
            string shipped = File.ReadAllText(file);
            GeneralParameter delay = GeneralParameters.Instance.Single(p => p.Name == "PollingDelay");
            string value = delay.Value;
            string package = Path.Combine(Path.GetDirectoryName(Package("UfsLuns.pkg")), "State.pkg");
            File.WriteAllText(package, "<Package><Testcases><Testcase name=\"State\" description=\"\"><Testblocks>" +
                "<Testblock name=\"VerifyMeSystemState\" plugin=\"PIPower\"><Parameters><Parameter name=\"Trigger\" value=\"Sx_Exit_PWRBTN\" />" +
                "<Parameter name=\"Timeout\" value=\"5000\" /></Parameters></Testblock></Testblocks></Testcase></Testcases></Package>");
            PlatformInfo platform = null;
            PlatformVersion version = PlatformVersion.Pets2;
            try
            {
                Run(package,
                    () => TestGrid.RowCount == 1 && Click("editPackageToolStripMenuItem"),
                    () => Click("GeneralParametersToolStripMenuItem"),
                    () =>
                    {
                        frmGeneralParameters dialog = Dialog<frmGeneralParameters>();
                        if (dialog == null)
                        {
                            return false;
                        }
                        DataGridView grid = dialog.Controls.OfType<DataGridView>().Single();
                        grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Name"].Value == "PollingDelay").Cells["Value"].Value = "1";
                        dialog.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                        return true;
                    },
                    () =>
                    {
                        Assert.Contains("Name=\"PollingDelay\" Value=\"1\"", File.ReadAllText(file));
                        // The step waits the polling delay on a fully functional platform whose power rules it has.
                        platform = ConfigRepository.Instance.GetEntityByName("ConfigTestSut").SystemBlock.PlatformData;
                        version = platform.Platform;
                        platform.Platform = PlatformVersion.TigerLake;
                        platform.IsFullFunctional = true;
                        return Click("btnRun");
                    },
                    () => CloseMessage(text => Assert.Equal("Test Completed", text)),
                    () =>
                    {
                        string log = File.ReadAllText(Path.Combine(Get<Reports.IReport>("_report").ReportDirectory, "State.xml"));
                        Assert.Contains("<Action>Polling Delay Time</Action>", log);
                        Assert.Contains("<Result>1 seconds</Result>", log);
                        return true;
                    });
            }
            finally
            {
                delay.Value = value;
                File.WriteAllText(file, shipped);
                if (platform != null)
                {
                    platform.Platform = version;
                    platform.IsFullFunctional = false;
                }
            }
        }

        [Fact]
        public void AutomationAnswerSourceIsChangedInItsDialog()
        {
            string file = Utils.Configuration.AppConfig.AutomationParametersXML;
            string original = Utils.Configuration.AppConfig.AutomationParametersOriginalXML;
            bool hadOriginal = File.Exists(original);
            string shipped = File.ReadAllText(file);
            try
            {
                Run(Package("UfsLuns.pkg"),
                    () => TestGrid.RowCount == 1 && Click("automationConfigurationToolStripMenuItem"),
                    () =>
                    {
                        AutomationConfigurations dialog = Dialog<AutomationConfigurations>();
                        if (dialog == null)
                        {
                            return false;
                        }
                        DataGridView grid = Find<DataGridView>(dialog, "grdAutomationParamters");
                        Assert.False(grid.ReadOnly);
                        DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ColumnPara"].Value == "AnswerSource");
                        row.Cells["ColumnVal"].Value = "ImageValues";
                        Find<Button>(dialog, "ButtonOK").PerformClick();
                        return true;
                    },
                    () =>
                    {
                        Assert.Equal("ImageValues", AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
                        Assert.Contains("<Value>ImageValues</Value>", File.ReadAllText(file));
                        // The shipped values are kept for Load Defaults.
                        Assert.Contains("<Value>QuestionsToUser</Value>", File.ReadAllText(original));
                        return TestGrid.RowCount == 1;
                    });
            }
            finally
            {
                File.WriteAllText(file, shipped);
                AutomationParameters.Instance.Single(s => s.SectionName == "SPI/PSS Automation").AutomationParameter.Single(p => p.Name == "AnswerSource").Value = "QuestionsToUser";
                if (!hadOriginal && File.Exists(original))
                {
                    File.Delete(original);
                }
            }
        }

        /// <summary>Closes the open box of the Windows Forms kind (a MessageBox, a common dialog such as the folder browser) with the answer.</summary>
        private static bool CloseBox(string kind, DialogResult answer)
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && f.GetType().FullName.Contains(kind));
            if (box == null)
            {
                return false;
            }
            box.DialogResult = answer;
            return true;
        }

        [Fact]
        public void PackagesOfAFolderRunOneAfterTheOther()
        {
            string folder = Path.GetDirectoryName(Package("UfsLuns.pkg"));
            File.Copy(Path.Combine(Bin, "TestData", "TestCasesLib", "UfsLuns.pkg"), Path.Combine(folder, "UfsLuns.xml"));
            File.Copy(Path.Combine(Bin, "TestData", "TestCasesLib", "UfsLuns.pkg"), Path.Combine(folder, "Second.xml"));
            DataGridView grid = null;
            Run(Path.Combine(folder, "UfsLuns.pkg"),
                () => TestGrid.RowCount == 1 && Click("runMultiplePackagesToolStripMenuItem"),
                // The packages folder of the SUT's platform: Pets2 is no supported platform.
                () => CloseBox("MessageBox", DialogResult.OK),
                () =>
                {
                    Get<TextBox>("txtPackagesDirectoryPath").Text = folder;
                    return Click("browsePackagesDirectorybtn");
                },
                // The folder browser opens on the folder shown; OK takes it.
                () => CloseBox("CommonDialog", DialogResult.OK),
                () =>
                {
                    grid = Get<DataGridView>("DGV_Packages");
                    if (grid.RowCount == 0)
                    {
                        return false;
                    }
                    Assert.Equal(new[] { "Second.xml", "UfsLuns.xml" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).OrderBy(n => n));
                    return Click("btnRun");
                },
                () => Directory.Exists(Path.Combine(folder, "Result")) && Directory.GetFiles(Path.Combine(folder, "Result")).Length == 2 && Get<Button>("btnRun").Enabled,
                () =>
                {
                    Assert.Equal(new[] { "Passed", "Passed" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value));
                    return true;
                });
        }
    }
}
