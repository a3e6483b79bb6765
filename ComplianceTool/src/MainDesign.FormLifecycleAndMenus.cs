/*
 * Main form logic that keeps the package grids, menus and header text in step with the
 * TestCaseManager and GlobalParameterManager singletons, and drives a run from the toolbar or
 * menu. A run first leaves edit mode, syncs the SUT clock and power provider, optionally queues
 * several checked packages, and then starts or resumes according to _runningState. Closing is
 * guarded twice: OnFormClosing asks before aborting a live run and closes the power provider
 * component, and the FormClosing handler can still cancel through the save check. Shared fields
 * such as _editMode, _runMultiple, packageHasChanges and _report tie these handlers to the rest of
 * the form. The remaining members open report viewers, parameter dialogs and the help file, and
 * save the package only after a validity check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ComplianceTool
{
    using System.Collections;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using AMT_SW_GUI;
    using ConfigCore.DataStructure.Entiteis;
    using Intel.PeTS.TDK;
    using Intel.PeTS.TDK.Plugins;
    using log4net;
    using Microsoft.Win32;
    using PackagesManagerLib;
    using Power;
    using Reports.Structs;
    using TDKStatus = Intel.PeTS.TDK.Status;
    using TestCasesLib;
    using Utils;
    using Utils.Configuration;
    using Utils.Exceptions;
    using Utils.GlobalParameter;
    using APSCommonUtils.Interfaces;
    using DynamicPluginLoader = ExtensionLib.DynamicPluginLoader;
    using ReportPluginInterface;
    using TestCase = PackagesManagerLib.TestCase;

    public partial class MainDesign : Form
    {
        /// <summary>
        /// Rebuilds the package view from TestCaseManager: it resets the menu state, fills the
        /// grids, sets the header and re-enables controls. It returns false after clearing the view
        /// and showing the message if any step throws, so callers can tell a partial refresh from a
        /// full one.
        /// </summary>
        private bool UpdateGUI()
        {
            try
            {
                // Failure behaviour, package parameters and pause start disabled here; only the
                // non-empty branch below turns the parameter item back on.
                DisableEnableMenuItemSelection(toolStripMenuItemFailureBehavior, false);
                toolStripMenuItemPackageParam.Enabled = false;
                btnPause.Enabled = false;
                toolStripMenuItemPause.Enabled = false;
                btnReport.Enabled = true;
                // A new test can only be added once the package has a file name.
                btnNewTest.Enabled = !string.IsNullOrEmpty(TestCaseManager.Instance.CurrentPacakgeFileName);
                addTestSteps1.Enabled = TestCaseManager.Instance.TestCases.Length != 0;

                // An empty package goes through ClearGUI, which also disables Run and Save As.
                if (TestCaseManager.Instance.TestCases.Length == 0)
                {
                    ClearGUI();
                }
                else
                {
                    // The parameter menu is enabled only when some real name exists. Names {"@@x"}
                    // leave it disabled, while names {"@@x", "Timeout"} enable it.
                    if (GlobalParameterManager.Instance.Names.Length == 0)
                    {
                        toolStripMenuItemPackageParam.Enabled = false;
                    }
                    else if (GlobalParameterManager.Instance.Names.Length == 1 && GlobalParameterManager.Instance.Names[0].StartsWith("@@"))
                    {
                        toolStripMenuItemPackageParam.Enabled = false;
                    }
                    else
                    {
                        toolStripMenuItemPackageParam.Enabled = true;
                    }

                    FillTestsGrid();

                    // Blocks are always cleared first, so with no selected test case the lower
                    // grid stays empty; the test case row Tag carries its Guid.
                    DGV_TestBlocks.Rows.Clear();
                    if (DGV_TestCases.SelectedRows.Count > 0)
                    {
                        var testCaseGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                        FillTestBlocksGrid(testCaseGuid);
                    }

                    // Acts like a radio group, where only the item whose Tag equals the package
                    // failure behaviour stays checked.
                    foreach (ToolStripMenuItem item in toolStripMenuItemFailureBehavior.DropDownItems)
                    {
                        if (TestCaseManager.Instance.PacakgeFailureBehavior == (TestItemFailureBehavior)item.Tag)
                        {
                            item.Checked = true;
                        }
                        else
                        {
                            item.Checked = false;
                        }
                    }
                }

                // For example, package "Net" with 3 tests under relative path "Sub" gives the
                // header: Package "Net", 3 tests (Sub). An empty path adds nothing.
                string relativePath = GetPackageRelativePath();
                if (!string.IsNullOrEmpty(relativePath))
                {
                    relativePath = " (" + relativePath + ")";
                }

                innerGrid1.ChangeHeaderLabelText("Package \"" + _currentPackageName + "\", " + TestCaseManager.Instance.TestCases.Length + " tests" + relativePath);
                EnableGUIControls();
                // Called with null arguments only to refresh the controls that depend on the
                // current step selection.
                DGV_TestBlocks_SelectionChanged(null, null);
                return true;
            }
            catch (Exception ex)
            {
                ClearGUI();
                ProgramMessage.ShowErrorMessage(String.Format("Unable to Update GUI\n{0}", ex.Message), "Error");
                return false;
            }
        }

        /// <summary>
        /// Getting the current package relative path from the source path folder
        /// </summary>
        /// <returns>Package relative path</returns>
        private string GetPackageRelativePath()
        {
            // Single-package mode reads the file dialog and multi-package mode reads the folder
            // dialog. The marker is "ProjectsXmls" if it appears anywhere in the path, otherwise
            // "Packages", and the text after its last occurrence and one separator is kept.
            try
            {
                string result;
                if (!_runMultiple)
                {
                    // For example, C:\Tools\Packages\Net\a.xml finds "Packages" at 9, so the
                    // substring starts at 9+1+8=18 and gives "Net\a.xml", whose directory is
                    // "Net".
                    result = openProjectFileDialog.FileName.Contains("ProjectsXmls") ? "ProjectsXmls" : "Packages";
                    int nIndex = (openProjectFileDialog.FileName.LastIndexOf(result));
                    // Without the marker, the whole directory of the chosen file is returned.
                    if (nIndex == -1)
                    {
                        return Path.GetDirectoryName(openProjectFileDialog.FileName);
                    }
                    return Path.GetDirectoryName(openProjectFileDialog.FileName.Substring(nIndex + 1 + result.Length));
                }
                else
                {
                    // For a folder the result is not trimmed further, so C:\Data\Packages\Set1
                    // gives "Set1".
                    result = openPackageDirectoryDialog.SelectedPath.Contains("ProjectsXmls") ? "ProjectsXmls" : "Packages";
                    int nIndex = (openPackageDirectoryDialog.SelectedPath.LastIndexOf(result));
                    if (nIndex == -1)
                    {
                        return openPackageDirectoryDialog.SelectedPath.ToString();
                    }
                    // A path that ends at the marker, such as C:\Packages, asks for a start index
                    // past the end. The exception is caught below and "" is returned.
                    return openPackageDirectoryDialog.SelectedPath.Substring(nIndex + 1 + result.Length);
                }

            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
                // An empty result makes the caller leave the path suffix out of the header.
                return "";
            }
        }

        /// <summary>
        /// Resets the view for an empty package. Unlike clearGUIDefaultPackageOpened, it refills
        /// the test grid from the manager and turns off Run, Run Package and Save As.
        /// </summary>
        private void ClearGUI()
        {
            DGV_TestBlocks.Rows.Clear();

            innerGrid1.ChangeHeaderLabelText("");
            innerGrid2.ChangeHeaderLabelText("");

            FillTestsGrid();
            btnRun.Enabled = false;
            toolStripMenuItemRunPackage.Enabled = false;
            toolStripMenuItemSaveAs.Enabled = false;
        }

        /// <summary>
        /// Empties both grids and both headers directly without touching button or menu state.
        /// </summary>
        private void clearGUIDefaultPackageOpened()
        {
            DGV_TestCases.Rows.Clear();
            DGV_TestBlocks.Rows.Clear();
            innerGrid1.ChangeHeaderLabelText("");
            innerGrid2.ChangeHeaderLabelText("");
            return;
        }

        /// <summary>
        /// Plugin-supplied general information is added to _report first, then the version, package
        /// parameter and MC details for the selected SUT.
        /// </summary>
        private void FillReportData()
        {
            SetReporDataFromConfig();
            _report.SetApplicationVersion(SelectedSUT);
            _report.SetPackageParametersInfo(SelectedSUT);
            _report.SetMCInfo();
        }

        /// <summary>
        /// Set the Report Data From the Config file from each Plugin 
        /// </summary>
        private void SetReporDataFromConfig()
        {
            // Nothing is added when no SUT is selected. Plugin instances are reloaded into
            // _reportPlugins on every call.
            var currentSUT = SelectedSUT;
            if (currentSUT != null)
            {
                _reportPlugins = DynamicPluginLoader.LoadPluginInstances<IReportConfigPlugin>();
                foreach (var plugin in _reportPlugins)
                {
                    // A plugin contributes only when its EntityType is the SUT's runtime type or a
                    // base or interface of it.
                    if (plugin.EntityType.IsAssignableFrom(currentSUT.GetType()))
                    {
                        try
                        {
                            // A plugin that throws is logged and skipped, and the remaining
                            // plugins still run.
                            var reportGeneralInfoList = plugin.GetConfigReportGeneralInfo(SelectedSUT);
                            foreach (var reportGeneralInfoItem in reportGeneralInfoList)
                            {
                                _report.AddGeneralReportInformation(reportGeneralInfoItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            _debugLog.ErrorFormat("failed GetConfigReportGeneralInfo for plugin {0}, details: {1}", plugin.GetType(), ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows a non-modal progress window whose background work blocks until stopEvent is set,
        /// so the caller must Set it or the window never finishes.
        /// </summary>
        private void createProgressWindows(string title, string text, AutoResetEvent stopEvent)
        {
            Action<BackgroundWorker, DoWorkEventArgs, object[]> doWork = delegate (BackgroundWorker worker, DoWorkEventArgs doWorkEventArgument, object[] arguments)
            {
                // With no arguments the worker returns at once and the window can complete.
                if (arguments == null || arguments.Length < 1)
                {
                    return;
                }

                if (arguments[0] is AutoResetEvent)
                {
                    // Waits on the captured stopEvent, not on the argument itself; the argument
                    // only decides whether to wait.
                    stopEvent.WaitOne();
                }
            };

            ProgressWindow progressWindow = new ProgressWindow(doWork, new object[] { stopEvent }, title, text, false, false);
            {
                // The control, maximize and minimize boxes are hidden so the user cannot close the
                // window. The owner keeps it above this form.
                progressWindow.ControlBox = false;
                progressWindow.MaximizeBox = false;
                progressWindow.MinimizeBox = false;
                progressWindow.Owner = this;

                progressWindow.Show();
            }
        }

        /// <summary>
        /// Method to handle display of the compliancy guide
        /// </summary>
        /// <param name="testName">The test name to display</param>
        private static void DisplayCompliancyGuide(string testName)
        {
            try
            {
                // The guide location comes from a global package parameter and is resolved to an
                // absolute path before the existence check.
                string complianceFile = GlobalParameterManager.Instance[COMPLIANCY_GLOBAL_NAME];
                if (string.IsNullOrEmpty(complianceFile))
                {
                    ProgramMessage.ShowErrorMessage("Unable to find compliancy guide", "Error");
                    return;
                }

                string complianceFilePath = AppConfig.GetAbsolutePath(complianceFile);
                if (File.Exists(complianceFilePath))
                {
                    // The browser opens non-modally, with the test name passed so it can target
                    // that test.
                    Browser browser = new Browser(complianceFilePath, testName);
                    browser.Text = "Compliance Guide";

                    browser.Show();
                }
                else
                {
                    ProgramMessage.ShowErrorMessage("Unable to open compliancy guide.", "Error");
                }
            }
            catch (Exception ex)
            {
                // Unexpected failures are logged and shown with the same message as a missing
                // guide.
                ex.ReportToDebugLog(_debugLog);
                ProgramMessage.ShowErrorMessage("Unable to open compliancy guide", "Error");
            }
        }

        private void MainDesign_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Aborts the manager and cancels the test worker only when a current test case exists
            // and the package has no unsaved changes.
            if (_currentTestCase != null && !this.packageHasChanges)
            {
                TestCaseManager.Instance.Abort();
                backgroundWorkerTesting.CancelAsync();
            }
        }

        private void EnableEditModeControls(bool enableState)
        {
            editTabControl.Enabled = enableState;
        }

        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DisplayTestsMultiRowMenuStrips(bool display)
        {

            // The clone and move items appear only when both the caller asks for them and the form
            // is in edit mode.
            toolStripClone.Visible = (display & _editMode);
            toolStripMoveDown.Visible = display & _editMode;
            toolStripMoveUp.Visible = display & _editMode;
        }

        private void toolStripMenuItemStepsPane_Click(object sender, EventArgs e)
        {
            // The pane, separator and splitter follow the menu item's check state together.
            panelDown.Visible = toolStripMenuItemStepsPane.Checked;
            panelSperator.Visible = toolStripMenuItemStepsPane.Checked;
            splitterGrids.Visible = toolStripMenuItemStepsPane.Checked;

            // These limits keep room for both grids' headers. With a separator 5 px high and 23 px
            // headers, MinExtra is 5+34+23=62 and MinSize is 34+23=57.
            splitterGrids.MinExtra = panelSperator.Height + 34 + DGV_TestCases.ColumnHeadersHeight;
            splitterGrids.MinSize = 34 + DGV_TestBlocks.ColumnHeadersHeight;
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            // Edit mode is closed through its button first; if edit mode is still on afterwards,
            // the run is abandoned.
            if (_editMode)
            {
                CloseEditMode.PerformClick();
                if (_editMode)
                {
                    return;
                }
            }

            // Resuming from pause resets flags differently from a fresh run.
            if (_isPause)
            {
                this.resetFlags(1);
            }
            else
            {
                this.resetFlags(0);
            }

            // The clock sync rethrows any worker exception, which leaves this handler before the
            // power provider, the queue or the start.
            UpdateLocalAgentTimeWithProgress();

            UpdateCurrentSutPowerProvider();

            
            // The multi-package queue must be built and the first package loaded before the play
            // logic starts or resumes.
            CheckMultipleBeforeRunning();
            HandleThePlayButton();
        }

        /// <summary>
        /// Update local agent time
        /// </summary>
        private void UpdateLocalAgentTimeWithProgress()
        {
            // Runs UpdateLocalAgentTime on the progress window's worker while the dialog blocks
            // the UI. A close button is offered.
            bool showCloseButton = true;
            using (ProgressWindow progressWindow = new ProgressWindow((progressWindowWorker, doWorkEventArgs, arguments) =>
            {
                UpdateLocalAgentTime();
            }, null, "Fixing date and time for the SUT's OS", "Synchronizing OS date and time between the Console and SUT", showCloseButton, false))
            {
                progressWindow.ShowDialog(this);

                // An exception captured by the window's worker is rethrown on the UI thread after
                // the dialog closes, so callers see the sync failure.
                if (progressWindow.ExceptionCaught != null)
                {
                    throw progressWindow.ExceptionCaught;
                }
            }
        }

        /// <summary>
        /// Checks if need to run multiple package then handles it 
        /// </summary>
        private void CheckMultipleBeforeRunning()
        {
            // Only a fresh multi-package run builds the queue; resuming from pause keeps the
            // existing one.
            if (_runMultiple && _runningState != TDKStatus.Paused)
            {
                IntializeStatus();
                _statusFilled = false;
                _multiplePackages = new Queue<Tuple<string, int>>();
                bool firstPackageFound = false;
                // Any pending edits go through the save check before packages are reloaded.
                SavePackageCheck();
                _noPackagesToRun = 0;
                //in case the user change one of the sut the execution will start with the first sut and clear the grid
                if (_refreshGridIsNeeded)
                {
                    RefreshGrid();
                }
                // Column 1 holds the run checkbox and column 2 the package path relative to the
                // directory text box.
                foreach (DataGridViewRow row in DGV_Packages.Rows)
                {
                    // For example, if rows 0, 2 and 3 are checked, _noPackagesToRun becomes 3 and
                    // only row 0's package is loaded now.
                    if ((bool)row.Cells[1].Value)
                    {
                        _packagesExecuted = 0;
                        _noPackagesToRun++;
                        var mainFolder = txtPackagesDirectoryPath.Text;
                        var fullPackagePath = string.Format("{0}\\{1}", mainFolder, row.Cells[2].Value);
                        // Put package name in queue
                        _multiplePackages.Enqueue(new Tuple<string, int>(fullPackagePath, row.Index));
                        if (!firstPackageFound)
                        {
                            // The first checked package disables the multi-package controls, turns
                            // off the failure-behaviour check and loads into the grids.
                            EnableMultipleControls(false);
                            _checkPackageFailureBehavior = false;
                            LoadProjectAndUpdateGui(fullPackagePath);
                            // With the manual-tests box checked, only the automated tests of the
                            // loaded package are selected.
                            if (cbxManualTests.Checked)
                            {
                                SelectAllMultipleAutomatedTests();
                            }

                            firstPackageFound = true;
                        }
                    }
                }

                // The first entry is taken off at once, so queuePackages and dequeRowIndex
                // describe the running package and the queue holds only the rest, rows 2 and 3 in
                // the example.
                if (_multiplePackages.Count > 0)
                {
                    queuePackages = _multiplePackages.Dequeue();
                    dequeRowIndex = queuePackages.Item2;
                    InitializePackagesGrid();
                }
            }
            else
            {
                // Single-package and resumed runs check package failure behaviour.
                _checkPackageFailureBehavior = true;
                _statusFilled = false;
            }
        }

        /// <summary>
        /// Makes sure one or more test case are selected then initialize the package / test cases and run the tests
        /// </summary>
        private void HandleThePlayButton()
        {
            try
            {
                // Clearing the selection before UpdateGUI leaves the blocks grid empty during the
                // run.
                DGV_TestCases.ClearSelection();
                UpdateGUI();
                // A stale abort request from an earlier run must not stop the new one.
                StoppableTB.AbortPending = false;
                // Any other running state, such as an active run, falls through and does nothing.
                if (_runningState == TDKStatus.NotRunning)
                {
                    StartTest();
                }
                else if (_runningState == TDKStatus.Paused)
                {
                    ResumeTest();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the user sees no message here.
                _logger.Error(ex.ToString());
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A busy test worker or a running multi-package job counts as a live run.
            if (backgroundWorkerTesting.IsBusy || RunMultipleStatus == frmRunMultiplePackages.Status.Running)
            {
                if (MessageManager.ShowQuestionMessage("Test is running.\nDo you want to exit anyway?", "Question") == DialogResult.Yes)
                {
                    // On Yes the run is aborted, but this close is still cancelled. _closeForm
                    // records the request and the worker gets a cancellation.
                    TestCaseManager.Instance.Abort();
                    if (e != null)
                    {
                        e.Cancel = true;
                    }

                    _closeForm = true;
                    backgroundWorkerTesting.CancelAsync();
                }
                else
                {
                    // On No the close is cancelled, and the power provider is left open because of
                    // the early return.
                    if (e != null)
                    {
                        e.Cancel = true;
                    }

                    return;
                }
            }

           // The power provider component is closed only when one exists and is initialized;
           // failures are logged.
           if(PetsPowerProvider.IsPowerProviderExists && PetsPowerProvider.APSInitialized)
            {
                try
                {                   
                    PetsPowerProvider.CurrentProvider.CloseComponent();
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }
            }

            // The base call raises FormClosing, which reaches MainDesign_FormClosing and its save
            // check.
            base.OnFormClosing(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Load turns ResizeRedraw off, so the whole client area is invalidated here on each
            // resize.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The splitter takes the form's background colour on every paint so it stays visually
            // blank.
            splitterGrids.BackColor = BackColor;

            base.OnPaint(e);
        }

        private void CheckForOldRelease()
        {
            DateTime dateTime = AppConfig.ReleaseDateOfPETS;
            // A release more than 60 days old prompts the user; for example, 70 days triggers the
            // question and 30 does not.
            TimeSpan calcTimeSpan = DateTime.Now - dateTime;
            if (calcTimeSpan.TotalDays > 60)
            {
                string message = "Warning!!! You are using an old PETS version which was released on " + dateTime.ToString("MMMM dd, yyyy") + ".\n Using an old PETS version might cause failures. Are you sure you want to proceed ?";
                if (!DisplayYesNoQuestion(message, "Old Version of PETS"))
                {
                    // Answering No asks the application to exit.
                    Application.Exit();
                }
            }
        }

        private void MainDesign_Load(object sender, EventArgs e)
        {
            // The release-age check runs first, before any other setup.
            CheckForOldRelease();

            this.resetFlags(0);
            // Both counters start at -1.
            _timeCounter = -1;
            _preTimeCounterValue = -1;
            
            var versionNumber = this.ProductVersion.Split(new char[] { '.' });
            if (versionNumber.Length != 3)
            {
                lblPreprodWarning.Hide();
            }

            updateFormSize();

            _addTestStepsForm = new AddTestSteps();

            ShowEditModeItems(false);

            // Any change reported by the step properties panel marks the package dirty for the
            // save check.
            this.stepsProperties.PackageChangeEvent += () =>
            {
                this.packageHasChanges = true;
            };

            // Disable help if user guide doesn't exist
            if (!File.Exists(AppConfig.GetAbsolutePath(USER_GUIDE_FILE)))
            {
                toolStripMenuItemMHelp.Enabled = false;
                btnHelp.Enabled = false;
            }

            // Panels 6 and 8 are hosted inside the two grid containers and fill them.
            panel1.Width = component_Menu_Item_Main.Width + 7;
            innerGrid1.Height = ClientSize.Height - panel4.Height - 50;
            innerGrid1.panel12.Controls.Add(panel6);
            innerGrid1.ChangeHeaderImage(Properties.Resources.icon_package);
            panel6.Dock = DockStyle.Fill;
            innerGrid2.panel12.Controls.Add(panel8);
            panel8.Dock = DockStyle.Fill;
            innerGrid2.ChangeHeaderImage(Properties.Resources.icon_test);
            openProjectFileDialog.InitialDirectory = AppConfig.PacakgesDir;
            DefaultSutsFile = AppConfig.SutsFile;
            DGV_TestBlocks.AutoGenerateColumns = true;
            Control.CheckForIllegalCrossThreadCalls = false;
            btnRun.Image = Properties.Resources.icon_run;

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Avoid flickering when the form is resized.
            this.SetStyle(ControlStyles.ResizeRedraw, false);

            if (toolStripMenuItemStepsPane.Checked)
            {
                panelDown.Visible = toolStripMenuItemStepsPane.Checked;
                panelSperator.Visible = toolStripMenuItemStepsPane.Checked;
                splitterGrids.Visible = toolStripMenuItemStepsPane.Checked;
            }

            // The icons are read by index, so their order must stay fixed; indices 2 and 5 use the
            // same image.
            this._icons = new Bitmap[8];
            this._icons[0] = new Bitmap(Properties.Resources.icon_succeed);
            this._icons[1] = new Bitmap(Properties.Resources.icon_failed);
            this._icons[2] = new Bitmap(Properties.Resources.icon_manual);
            this._icons[3] = new Bitmap(Properties.Resources.icon_status_stop3);
            this._icons[4] = new Bitmap(Properties.Resources.icon_setup);
            this._icons[5] = new Bitmap(Properties.Resources.icon_manual);
            this._icons[6] = new Bitmap(Properties.Resources.w_Icon);
            this._icons[7] = new Bitmap(Properties.Resources.icon_abort);

            foreach (Bitmap image in this._icons)
            {
                // A fixed 96 DPI resolution keeps the bitmaps drawn at their pixel size.
                image.SetResolution(96, 96);
            }

            // Registers the GUI power provider type with the driver factory before the SUT menu is
            // opened.
            APSCommon.Drivers.APSDriverFactory.RegisterDriver(typeof(Power.GuiPowerProvider.GuiPowerProvider));

            // The saved setting keeps the item's checked state even though the item is hidden.
            RunSutConfigurationMenuItem.Checked = ComplianceTool.Properties.Settings.Default.RunSutConfig;
            RunSutConfigurationMenuItem.Visible = false;

            // Init MRU Menu
            _mruManager = new MRUManager();
            _mruManager.Init(recentPackagesToolStripMenuItem, this, MRUMenuItemClick);

            OpenSutsMenu();

            // Listeners are told the tool is initialized only after all setup above has finished.
            TestCaseManager.Instance.EventUtils.OnTestToolInitDone(this, new TestToolInitEventArgs());

            // KeyPreview lets Main_KeyDown see keys before the focused control does.
            KeyPreview = true;
            KeyDown += Main_KeyDown;
        }

        private void MainDesign_Shown(object sender, EventArgs e)
        {
            // Runs only when the program was started with an automated action.
            if (AutomatedGui.Action != AutomatedGui.GuiAction.None)
            {
                try
                {
                    if (!string.IsNullOrEmpty(AutomatedGui.SutName))
                    {
                        SelectSutByName(AutomatedGui.SutName);
                    }

                    // Setting the dialog file name keeps GetPackageRelativePath and later
                    // file-based logic consistent with the automated package.
                    openProjectFileDialog.FileName = AutomatedGui.PackagePath;
                    LoadProjectAndUpdateGui(AutomatedGui.PackagePath);

                    if (AutomatedGui.Action == AutomatedGui.GuiAction.Run)
                    {
                        StartTest();
                        // A run that did not start (its reason already shown) ends as a finished one.
                        if (!backgroundWorkerTesting.IsBusy)
                        {
                            AutomatedGui.RunEnded();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any automation failure is shown and then closes the form.
                    ProgramMessage.ShowErrorMessage("AutomatedGui failed to run.\n" + ex.Message, "Error");
                    Close();
                }
            }
        }

        private void MainDesign_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A Cancel answer from the save check keeps the form open.
            if (DialogResult.Cancel == SavePackageCheck())
            {
                e.Cancel = true;
            }
        }

        private void MainDesign_Move(object sender, EventArgs e)
        {
            if (this._editMode)
            {
                // In edit mode the step form follows the main form's right edge, so a form at
                // (100,50) with width 800 puts it at (900,50).
                this._addTestStepsForm.Location = new Point(this.Location.X + this.Width, this.Location.Y);
            }
        }

        private void toolStripSelectAll_Click(object sender, EventArgs e)
        {
            SelectAllTests();
        }

        private void toolStripSelectAllAutomated_Click(object sender, EventArgs e)
        {
            SelectAllAutomatedTests();
        }

        private void toolStripSelectAllAutomatedSubTests_Click(object sender, EventArgs e)
        {
            SelectAllAutomatedSubTests();
        }

        private void viewReportsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewReport(false, string.Empty, string.Empty, null);
        }

        /// <summary>
        /// Opens results in one of two viewers: a per-test LogTcViewer scrolled to a step when
        /// stepName is given, otherwise the shared LogViewer. testName arrives URI-escaped from the
        /// callers.
        /// </summary>
        private void ViewReport(bool gotoFirstLog, string testName, string stepName, int? stepIndex)
        {
            // if stepName not null, only show the steps.
            if (!string.IsNullOrEmpty(stepName))
            {
                var formsOpened = Application.OpenForms.OfType<LogTcViewer>();
                // The escaped test name is used as the file name of the per-test XML report.
                string reportPath = Path.Combine(_report.ReportDirectory, testName + ".xml");
                if (!File.Exists(reportPath))
                {
                    ProgramMessage.ShowMessage("The test case results is unavailable yet. Please try again once the test case finishes the execution", "Report is unavailable yet", this);
                    return;
                }
                LogTcViewer tcReport = null;
                if (formsOpened.Any())
                {
                    // An open viewer for the same report URI is reused. stepIndex must be non-null
                    // on this path, and two viewers for one URI would make SingleOrDefault throw.
                    tcReport = formsOpened.SingleOrDefault(s => s.TcReportUri.Equals(new Uri(reportPath)));
                    if (tcReport != null)
                    {
                        tcReport.ScrollAndExpand(reportPath, stepName, stepIndex.Value);
                        tcReport.BringToFront();
                        return;
                    }
                }

                if (tcReport == null)
                {
                    tcReport = new LogTcViewer(reportPath, stepName, stepIndex);
                    tcReport.Show();
                    return;
                }
            }

            // At most one LogViewer is used: the first open one, or a new one.
            LogViewer logViewer = Application.OpenForms.OfType<LogViewer>().FirstOrDefault();

            bool createdReportViewerNow = false;
            if (logViewer == null)
            {
                logViewer = new LogViewer();
            }
            else
            {
                // The flag is set only when an existing viewer was found, so RefreshReport runs
                // for a reused viewer and a new one skips it.
                createdReportViewerNow = true;
            }

            if (!string.IsNullOrEmpty(testName))
            {
                // The viewer receives the unescaped name.
                logViewer.TestName = Uri.UnescapeDataString(testName);
            }

            if (gotoFirstLog)
            {
                logViewer.ZeroSelectedIndex();
            }

            // A minimized viewer is restored before being brought forward.
            if (logViewer.WindowState == FormWindowState.Minimized)
            {
                logViewer.WindowState = FormWindowState.Normal;
            }

            logViewer.BringToFront();
            logViewer.Show();
            if (createdReportViewerNow)
            {
                logViewer.RefreshReport();
            }
        }

        private void openReportFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WindowsExplorerUtils.OpenWinExplorerFolder(AppConfig.ResultsLogsLocation);
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            ViewReport(false, string.Empty, string.Empty, null);
        }

        private void toolStripMenuItemReport_Click(object sender, EventArgs e)
        {
            // Needs a selected test and step, with Report and Run both enabled; steps still in
            // Ready state have no results yet.
            if (DGV_TestCases.SelectedRows.Count > 0 && DGV_TestBlocks.SelectedRows.Count > 0 && (btnReport.Enabled && btnRun.Enabled))
            {
                if (DGV_TestBlocks.SelectedRows[0].Cells[TBColumns.TestBlockStatus.ToString()].Value.ToString() != TDKStatus.Ready.ToString())
                {
                    var testGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                    ITestCase testCase = TestCaseManager.Instance.GetTestCase(testGuid);
                    string testCaseName = testCase.Name;

                    var testBlockGuid = (Guid)DGV_TestBlocks.SelectedRows[0].Tag;
                    var testBlockFullName = testCase.GetTestBlock(testBlockGuid).Fullname;

                    // The log position is one-based, so the third row gives 3.
                    var endOfLog = DGV_TestBlocks.SelectedRows[0].Index + 1;

                    // Looped tests have per-iteration reports, so "Boot" in iteration 2 becomes
                    // "Boot_Iteration2".
                    if (testCase.LoopCounter > 1)
                    {
                        testCaseName = string.Format("{0}_Iteration{1}", testCaseName, testCase.LoopIteration);
                    }

                    testCaseName = SpecialUriEncoder.EncodeUriUnescapedCharacters(Uri.EscapeDataString(testCaseName)); // Using two encoding mechanism is needed, otherwise the result is not consistent

                    ViewReport(true, testCaseName, testBlockFullName, endOfLog);
                }
            }
        }

        private void toolStripMenuItemAbout_Click(object sender, EventArgs e)
        {
            // The About dialog is modal and disposed when it closes.
            using (AboutIntelAMT about = new AboutIntelAMT())
            {
                about.ShowDialog(this);
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            MainDesign.ShowHelpScreen();
        }

        private void deselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnSelectAllTests();
        }

        private void toolStripGlobalParam_Click(object sender, EventArgs e)
        {
            // The package is marked dirty only when the dialog returns OK and reports changed
            // parameters.
            using (PackageParameters globalParam = new PackageParameters(this, this._editMode, null, ""))
            {
                if (globalParam.ShowDialog() == DialogResult.OK)
                {
                    if (globalParam.ParametersChanged)
                    {
                        this.packageHasChanges = true;
                    }
                }
            }
        }

        #region Generic parameters

        private void GeneralParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal dialog whose result is ignored.
            using (frmGeneralParameters globalParam = new frmGeneralParameters(this, this._editMode))
            {
                globalParam.ShowDialog();
            }
        }

        #endregion

        private void UpdatePackageInfoTitle()
        {
            // Same header as UpdateGUI, without the relative path suffix.
            innerGrid1.ChangeHeaderLabelText("Package \"" + _currentPackageName + "\", " + TestCaseManager.Instance.TestCases.Length + " tests");
        }

        private void toolStripViewTCReport_Click(object sender, EventArgs e)
        {
            // Uses the row index captured when the context menu opened. Tests still in Ready
            // state, or a disabled Report button, open nothing.
            if (!DGV_TestCases.Rows[_contextMenuTCRowIndex].Cells["TestCaseStatus"].Value.ToString().Equals(TDKStatus.Ready.ToString()) && btnReport.Enabled)
            {
                string testCaseName = DGV_TestCases.Rows[_contextMenuTCRowIndex].Cells[TcColumns.TestCaseName.ToString()].Value.ToString();
                // Using two encoding mechanism is needed, otherwise the result is not consistent
                testCaseName = SpecialUriEncoder.EncodeUriUnescapedCharacters(Uri.EscapeDataString(testCaseName));
                // Without a step name this opens the shared LogViewer positioned at its first log.
                ViewReport(true, testCaseName, string.Empty, null);
            }
        }

        private void toolStripMenuItemSave_Click(object sender, EventArgs e)
        {
            // Saving always goes through the Save As dialog.
            this.SaveAsPackage("Save Package");
        }

        /// <summary>
        /// Method to handle save as test package
        /// </summary>
        /// <returns>Success (true) or Failed (False)</returns>
        private bool SaveAsPackage(string title)
        {
            // Returns true only when the user picks a file and the package passes validation and
            // is saved. Cancelling or any exception returns false, and exceptions are shown.
            using (SaveFileDialog saveAsDlg = new SaveFileDialog())
            {
                try
                {
                    saveAsDlg.Filter = "Test Point Files(*.xml)\"|*.xml";
                    saveAsDlg.RestoreDirectory = true;
                    saveAsDlg.Title = title;

                    if (saveAsDlg.ShowDialog() == DialogResult.OK)
                    {
                        // The manager is pointed at the new file before validation, because
                        // CheckPackageValidity performs the actual save.
                        TestCaseManager.Instance.UpdatePackageManager(saveAsDlg.FileName, true);
                        Package package = PackagesManager.Instance.Package;
                        if (this.CheckPackageValidity(package, TestCaseManager.Instance.CurrentPacakgeFileName, saveAsDlg.FileName))
                        {
                            // Only after a successful save is the dirty flag cleared and the
                            // header and current package name updated.
                            this.packageHasChanges = false;

                            UpdatePackageInfoTitle();

                            // Update package name on information
                            LoadDefaultParameters.Instance.CurrentPackageName = saveAsDlg.FileName;

                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProgramMessage.ShowErrorMessage(ex.Message, "Error");
                }

                return false;
            }
        }

        /// <summary>
        /// Validates every test case, then saves only when none is invalid. The returned flag tells
        /// the caller whether the save happened.
        /// </summary>
        private bool CheckPackageValidity(Package pkg, string fileName, string saveAsFileName = "")
        {
            string isValid = string.Empty;
            bool result = false;
            for (int i = 0; i < pkg.TestCases.Count; i++)
            {
                TestCase testCase = pkg.TestCases.ElementAt(i);

                // Check communication of the packages
                isValid = PackagesManager.Instance.CheckIfTestBlockStepCommunicationIsValid(testCase.TestBlocks, testCase.Name);

                if (!string.IsNullOrEmpty(isValid))
                {
                    pkg.TestCases.ElementAt(i).IsValid = false;
                    break;
                }

                // The parameter check covers the whole package, so each remaining case gets the
                // same verdict.
                isValid = PackagesManager.Instance.CheckIfTestBlockPackageParametersIsValid(pkg);
                if (!string.IsNullOrEmpty(isValid))
                {
                    pkg.TestCases.ElementAt(i).IsValid = false;
                }
                else
                {
                    pkg.TestCases.ElementAt(i).IsValid = true;
                }
            }

            // The message shown is the last one produced in the loop.
            if (pkg.TestCases.Any(r => !r.IsValid))
            {
                ProgramMessage.ShowErrorMessage(isValid, "Save package Error");
                result = false;
            }
            else
            {
                TestCaseManager.Instance.UpdatePackageManager(fileName, true);
                // With a Save As target, the current package is saved to that target; otherwise it
                // is saved to fileName.
                if (!string.IsNullOrEmpty(saveAsFileName))
                {
                    TestCaseManager.Instance.Save(TestCaseManager.Instance.CurrentPacakgeFileName, true, saveAsFileName);
                }
                else
                {
                    TestCaseManager.Instance.Save(fileName, true, "");
                }

                result = true;
            }

            return result;
        }

        private static void ShowHelpScreen()
        {
            if (File.Exists(AppConfig.GetAbsolutePath(USER_GUIDE_FILE)))
            {
                try
                {
                    // Process.Start hands the file to the shell, which opens it with its
                    // associated application.
                    Process.Start(AppConfig.GetAbsolutePath(USER_GUIDE_FILE));
                }
                catch (Exception ex)
                {
                    ProgramMessage.ShowErrorMessage(string.Format("Unable to open user guide file\nPlease check you have PDF files reader installed on your system.\nError: {0}", ex.Message), "Error");
                }
            }
            else
            {
                // Only the short text is displayed to the user.
                string message = string.Format("Can't find the guide file! \n{0}", AppConfig.GetAbsolutePath(USER_GUIDE_FILE));
                ProgramMessage.ShowErrorMessage("Can't find the guide file!", "Error");
            }
        }

        private static bool existPdfReader()
        {
            // Reports a PDF handler as present when the default value of the .pdf class key is
            // non-empty; a missing key returns null and gives false.
            var registryValue = Registry.GetValue(@"HKEY_CLASSES_ROOT\.pdf", "", null);
            if (registryValue == null || String.IsNullOrEmpty(registryValue.ToString()))
            {
                return false;
            }

            return true;
        }

        private void toolStripMenuItemMHelp_Click(object sender, EventArgs e)
        {
            MainDesign.ShowHelpScreen();
        }

        private void toolStripMenuItemRunPackage_Click(object sender, EventArgs e)
        {
            // Unlike the Run button, this skips the edit-mode close, the clock sync and the power
            // provider update.
            CheckMultipleBeforeRunning();
            HandleThePlayButton();
        }
    }
}
