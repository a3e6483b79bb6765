/*
 * Part of the main window form: it holds the run-time state of a package run and drives starting
 * and pausing it. StartTest counts and resets the checked test rows and validates the SUT
 * selection and test count. It then prepares the report directory and optional SysScope output,
 * fills report data under a modal progress window, and hands a TestWork to backgroundWorkerTesting
 * while locking the editing controls. PauseTest sets the paused state, adjusts menus and buttons,
 * asks TestCaseManager to pause when a test case is current, and refreshes both grids. The
 * _runningState field is shared between these paths, and the three Is* properties read
 * SelectedSUT.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using AMT_SW_GUI;
using TestCasesLib;
using Utils;
using Utils.Configuration;
using Utils.Exceptions;
using PETSCustomControls;
using ComplianceTool.Properties;
using Reports;
using ReportPluginInterface;
using Intel.PeTS.TDK;
using lanmeNia;


namespace ComplianceTool
{
    public partial class MainDesign : Form
    {

        /// <summary>
        /// Cached SysScope output, kept across runs. After a failed collection it holds the "error"
        /// marker, which stops StartTest from running SysScope again while it stays so.
        /// </summary>
        private string sysInfo = string.Empty;
        /// <summary>
        /// Message of the last failed SysScope attempt. It goes into the report as error details
        /// when no usable sysInfo exists.
        /// </summary>
        private string sysScopeErrorDetails = string.Empty;
        private long _timeCounter;

        // Help member that get last test case value in case of pause like in package file session 
        private long _preTimeCounterValue;

        /// <summary>
        /// Determines is the test was paused 
        /// </summary>
        private bool _isPause;
        private bool _continueFromPause;
        private bool _stopButtonClicked;
        private bool _isAborted;
        private bool _runMultiple;
        private bool _checkPackageFailureBehavior = true;
        private int _packagesExecuted;
        private bool _refreshGridIsNeeded;
        private bool _statusFilled;

        private string dequeFileName;
        private int dequeRowIndex;
        private int rowIndexFromMouseDown;

        private Dictionary<Guid, int> stepsDictionary = new Dictionary<Guid, int>();

        List<int> SubTestIndex;

        private int _numTestsToRun;
        private string _flowManagerPath = string.Empty;
        private string _flowManagerName = "WorkflowStudio.exe";
        private List<IReportConfigPlugin> _reportPlugins = new List<IReportConfigPlugin>();
        private Tuple<string, int> queuePackages;  // Tuple<Package name, Port>
        private Queue<Tuple<string, int>> _multiplePackages;
        private DataGridViewRow rw;
        private int _noPackagesToRun;
        private bool saveChange = true;
        /// <summary>
        /// StartTest sets Running before validating and sets NotRunning again on each early return;
        /// PauseTest sets Paused.
        /// </summary>
        private Status _runningState = Status.NotRunning;
        private Dictionary<int, int> StepsWithSkipped; // Key = index column number , Value = Status number;
        private Reports.IReport _report;
        /// <summary>
        /// Static, so it is shared by every MainDesign instance.
        /// </summary>
        private static List<RunMultiplePackage> _runMultiplePackages;

        private bool _editMode;

        private Rectangle _dragBoxFromMouseDown;
        private bool bDGV_TestCases_Filled = false;
        public Utils.GeneralParameterValueTypes generalParameterValueType;
        /// <summary>
        /// PauseTest passes this to createProgressWindows; it starts unsignaled, and as an
        /// auto-reset event each Set releases a single waiter.
        /// </summary>
        private AutoResetEvent _completedAbortPauseEvent = new AutoResetEvent(false);

        private int _DGV_TestBlocksScrollPosition;
        private int _DGV_TestBlocksScrollPositionTestCaseID;
        private int _contextMenuStepsRowIndex;
        private bool _packageHasChanges;
        const int MARGIN = 25;

        frmRunMultiplePackages formRunMultiple;
        private bool _sutMenuShouldBeClosed = true;
        private readonly AutoResetEvent _progressChangedResetEvent = new AutoResetEvent(false);

        // variable to determine who opened sut selection menu;
        // true: opened by button, false: opened by menu
        bool _SutsMenuOpend = false;

        bool apsConnectivity = false;
        private string PIT_Version = string.Empty;
        private string SysScope_Status = string.Empty;
        string localAgentVersion;


        private const string USER_GUIDE_FILE = @".\Docs\Intel(R)_Platform_Enablement_Test_Suite_Guide.pdf";

        private const string COMPLIANCY_GLOBAL_NAME = "CompliancyPath";
        private const string REMOTE_INTERFACE_GLOBAL_NAME = "RemoteInterface";

        /// <summary>
        /// The upper bound in the message is UInt32.MaxValue.
        /// </summary>
        private const string INVALID_REPEAT_NUMBER_ERROR_MSG = "Invalid number of repetitions. Please enter a positive number (the range must be between 1 and 4294967295).";

        /// <summary>
        /// Milliseconds, so 60,000.
        /// </summary>
        private const int REPORT_PROGRESS_TIMEOUT = 60 * 1000; //1 minute
        private bool _silent = false;

        List<ConfigCore.DataStructure.Entiteis.SystemEntity> _selectedSuts = null;
        readonly ConfigCore.DataStructure.Entiteis.SystemEntity nullAMTProperties = null;

        private Bitmap[] _icons;

        internal string DefaultSutsFile = DEFALT_SUTS_XML_FILE;

        private AddTestSteps _addTestStepsForm;
        private int _runningTestRowInd;
        private ITestCase _currentTestCase;
        private int _currentStepIndex;
        private int _contextMenuTCRowIndex;
        private contextMenuSelection _currentContextMenuSelection;
        /// <summary>
        /// Static and shared across instances. StartTest stores the selected row here, and
        /// PauseTest refreshes that same row.
        /// </summary>
        private static int _prevSelectedTestRowind;
        private const int _updateTestBlocksGridProgress = 99;
        private MRUManager _mruManager;
        private int? formHight;
        private const string _newPackageName = "Untitled Package (not saved)";

        private IContainer components;

        // FUNCTIONS:

        private void StartTest()
        {

            // The focus is needed to be on the DGV_TestCases so the send key events will be receive by him and not by another dgv.
            DGV_TestCases.Focus();


            // Counts all configured entities, not only the selected ones, and this count sizes the
            // TestWork.
            int numSuts = ConfigRepository.AllEntities.Count;
            int testsSelected = 0;
            TestWork work = new TestWork(numSuts);




            // Reset the Designated Container for Steps' values.
            TestStepCommunicator.Me.Clear();

            // Set before any validation, which is why each refused start below sets NotRunning
            // again.
            _runningState = Status.Running;

            // The selection count is taken only when SelectedSUT is also set; otherwise
            // testsSelected stays 0 and the start is refused.
            if (_selectedSuts != null && _selectedSuts.Count > 0 && SelectedSUT != null)
            {
                testsSelected = _selectedSuts.Count;
                work.SelectedSuts = _selectedSuts;
            }

            // n counts tests to run; i is a row index kept in step with the foreach.
            int n = 0;
            int i = 0;

            foreach (DataGridViewRow row in DGV_TestCases.Rows)
            {
                // A checked row counts unless its status cell reads Skip. That status is still the
                // previous run's, because the reset happens later in the same iteration.
                if ((bool)row.Cells[TcColumns.TestCaseRun.ToString()].Value)
                {
                    if ((string)row.Cells[TcColumns.TestCaseStatus.ToString()].Value != Status.Skip.ToString())
                    {
                        n++;
                    }
                }

                var testUUID = (Guid)row.Tag;

                if ((bool)row.Cells[TcColumns.TestCaseRun.ToString()].Value)
                {
                    // A checked test with no runnable step is unchecked and n is decremented.
                    // Example: A checked and NotRun, B checked and Skip, C checked with every step
                    // off; n rises to 2 (A and C), then C's decrement leaves 1.
                    if (!TestCaseManager.Instance.GetTestCase(testUUID).TestBlocks.Any(step => step.RunTest))
                    {
                        row.Cells[TcColumns.TestCaseRun.ToString()].Value = false;
                        n--;
                    }
                }

                // When several rows are selected, the last one wins.
                if (DGV_TestCases.Rows[i].Selected)
                {
                    _prevSelectedTestRowind = i;
                }

                // Every row, checked or not, is reset to NotRun with a white background, even if
                // the start is refused below.
                DGV_TestCases.Rows[i].Cells[TcColumns.TestCaseStatus.ToString()].Value = Status.NotRun.ToString();
                DGV_TestCases.Rows[i].DefaultCellStyle.BackColor = Color.White;
                i++;
            }
            _numTestsToRun = n;
            // Reset runs before the validation checks, so a refused start still leaves the manager
            // reset.
            TestCaseManager.Instance.Reset();
            if (testsSelected == 0)
            {
                ProgramMessage.ShowErrorMessage("No SUT is selected for testing", "Error");
                _runningState = Status.NotRunning;
                return;
            }
            if (testsSelected > 1)
            {
                ProgramMessage.ShowErrorMessage("Only one SUT can be selected", "Error");
                _runningState = Status.NotRunning;
                return;
            }
            // A single-package run needs at least one counted test; a multi-package run checks
            // only the package count and ignores n.
            if ((n == 0 && !_runMultiple) || (_runMultiple && _noPackagesToRun == 0))
            {
                ProgramMessage.ShowErrorMessage("No test is selected for running", "Error");
                _runningState = Status.NotRunning;
                return;
            }

            if (_runMultiple)
            {
                _refreshGridIsNeeded = true;
                CheckIfSkipped();
            }

            try
            {

                // The report is built before SysScope runs, so CurrentPacakgeLogDirectory is
                // already set when the output path is built below.
                General.CreateReportDirectories(AppConfig.ResultsLogsLocation);
                _report = new FileReport(_currentPackageName, GetPackageRelativePath());
                TestCaseManager.Instance.CurrentPacakgeLogDirectory = _report.DirectoryName;

                if (AutomatedGui.Action == AutomatedGui.GuiAction.Fill_4_Me)
                {
                    ProgramMessage.ShowMessage(_report.ReportDirectory, "Report Directory");
                }

          

                string errorMsg = "error";
                // SysScope runs only when nothing is cached. The "error" marker counts as
                // non-empty, so after a failure SysScope is not retried on later starts.
                bool isSysInfoEmpty = string.IsNullOrEmpty(sysInfo);

                if (!string.IsNullOrEmpty(sysInfo) && sysInfo.Equals(errorMsg))
                {
                    isSysInfoEmpty = false;
                }


                if (IncludeSysScopeInfo && isSysInfoEmpty)
                {
                    try
                    {
                        sysScopeErrorDetails = string.Empty;
                        sysInfo = RunSysScopeAndGetInfo();

                    }
                    catch (Exception ex)
                    {
                        // A "not in S0" failure leaves sysInfo unchanged, so the next start tries
                        // again; any other failure stores the "error" marker.
                        if (!ex.Message.Contains("not in S0"))
                        {
                            sysInfo = errorMsg;
                        }
                        // For "Failed to run" the user decides; No cancels the start before report
                        // data is filled or the worker is started, though the report directories
                        // already exist.
                        if (ex.Message.Contains("Failed to run"))
                        {
                            if (MessageManager.ShowQuestionMessage(string.Format("Failure:\n{0}\n\nAre you sure you want to continue running the tests?", ex.Message), "Failure") == System.Windows.Forms.DialogResult.No)
                            {
                                _runningState = Status.NotRunning;
                                return;
                            }
                        }
                      
                        // Kept for the report when no usable output exists.
                        sysScopeErrorDetails = ex.Message;
                    }
                }

                // Only real output is written, as a UTF-8 file in the package log directory, and
                // the report gets the file name with the error flag false. Otherwise the stored
                // message is passed with the flag true.
                if (!string.IsNullOrEmpty(sysInfo) && !sysInfo.Equals(errorMsg))
                {
                    var testCasePath = Path.Combine(AppConfig.ResultsLogsLocation, TestCaseManager.Instance.CurrentPacakgeLogDirectory);
                    var fullPath = Path.Combine(testCasePath, AppConfig.SystemScopeOutputFileName);

                    if (!Directory.Exists(testCasePath))
                    {
                        Directory.CreateDirectory(testCasePath);
                    }

                    File.WriteAllText(fullPath, sysInfo, Encoding.UTF8);
                    _report.SetSysScopeInformation(AppConfig.SystemScopeOutputFileName, false);
                }
                else if (!string.IsNullOrEmpty(sysScopeErrorDetails))
                {
                    _report.SetSysScopeInformation(sysScopeErrorDetails, true);
                }

                // Blocks in a modal progress window. An exception from FillReportData is rethrown
                // here and lands in the outer catch, so the worker is not started.
                FillReportDataWithProgress();

                // The tests run on the background worker; the UI lockdown below runs on the UI
                // thread right after the start request.
                backgroundWorkerTesting.RunWorkerAsync(work);

                btnPause.Enabled = true;
                btnRun.Enabled = false;
                btnAbort.Enabled = true;
                btnReport.Enabled = true;
                toolStripViewTCReport.Enabled = false;
              
                // Disables every failure-behavior option for the length of the run.
                DisableEnableMenuItemSelection(toolStripMenuItemFailureBehavior, false);



                EnableEditModeControls(false);

                toolStripMenuItemRunPackage.Enabled = false;
                toolStripMenuItemPause.Enabled = true;
                toolStripMenuItemCancel.Enabled = true;
                toolStripMenuItemReport.Enabled = false;
                toolStripMenuItemOpen.Enabled = false;
                newPackageToolStripMenuItem.Enabled = false;
                toolStripMenuItemSave.Enabled = false;
                editPackageToolStripMenuItem.Enabled = false;
                toolStripMenuItemSaveAs.Enabled = false;
                recentPackagesToolStripMenuItem.Enabled = false;

                _mruManager.DisableOwnerMenuItem();

                // Both grids become read-only while tests run.
                foreach (DataGridViewColumn column in DGV_TestCases.Columns)
                {
                    column.ReadOnly = true;
                }
                foreach (DataGridViewColumn column in DGV_TestBlocks.Columns)
                {
                    column.ReadOnly = true;
                }


            }
            catch (Exception ex)
            {
                ProgramMessage.ShowErrorMessage("Exception: " + ex.Message, "Error");
            }
        }


        private void FillReportDataWithProgress()
        {
            // FillReportData runs as the window's delegate with no argument data, and the window
            // can't be cancelled.
            using (ProgressWindow waitDialog = new ProgressWindow(
                   new Action<BackgroundWorker, DoWorkEventArgs, object[]>((bw, args, progressArgs) =>
                   {
                       FillReportData();
                   }),
                   null, // no need for any data passed to the delegate
                    "Fill Report Data",
                    "Retrieving SUT and MC Information",
                    cancelButton: false,
                    isCancellable: false))
            {
                waitDialog.ShowDialog(this);
                // The window captures an exception from the delegate, and this passes it on to the
                // caller.
                if (waitDialog.ExceptionCaught != null)
                {
                    throw waitDialog.ExceptionCaught;
                }
            }
        }


        private void DisableEnableMenuItemSelection(ToolStripMenuItem menuItem, bool enabled)
        {
            // Only direct children are handled, and each one is cast to ToolStripMenuItem.
            if (menuItem.HasDropDownItems)
            {
                // set all select menu options to input boolean
                foreach (ToolStripMenuItem subMenuItem in menuItem.DropDownItems)
                {
                    subMenuItem.Enabled = enabled;
                }

                // enable the parent menu for test step selections
                if (!menuItem.Enabled && enabled)
                    menuItem.Enabled = enabled;
            }
            else
            {
                // An item without a submenu is toggled directly.
                menuItem.Enabled = enabled;
            }
        }

        public bool IsTxeExtension
        {
            get
            {
                if (SelectedSUT != null)
                {
                    // Compares exact runtime types, so an entity of a type derived from the TXE
                    // entity type yields false.
                    return SelectedSUT.GetType() == ConfigLayout.Engine.ConfigLayoutManager.Instance.TxeEntityType;
                }
                return false;
            }
        }


        public bool IsMeExtension
        {
            get
            {
                if (SelectedSUT != null)
                {
                    // Same exact-type check, against the ME entity type.
                    return SelectedSUT.GetType() == ConfigLayout.Engine.ConfigLayoutManager.Instance.MeEntityType;
                }
                return false;
            }
        }



        public bool IsAndroidOSType
        {
            get
            {
                if (SelectedSUT != null)
                {
                    // Reads the OS type from the selected SUT's SystemBlock; with no SUT selected
                    // the result is false.
                    return SelectedSUT.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.Android;
                }
                return false;
            }
        }

        private void PauseTest()


        {
            Cursor.Current = Cursors.WaitCursor;

            // Paused is set before the pause request reaches TestCaseManager.
            _runningState = Status.Paused;
            toolStripMenuItemPackageParam.Enabled = false;

            // The package parameter menu is enabled only when a global parameter exists other than
            // a lone name starting with "@@". For example, ["@@x"] leaves it disabled, while
            // ["@@x", "y"] enables it.
            if (Utils.GlobalParameter.GlobalParameterManager.Instance.Names.Length == 0)
            {
                toolStripMenuItemPackageParam.Enabled = false;
            }
            // only list length of one for session parameter
            else if (Utils.GlobalParameter.GlobalParameterManager.Instance.Names.Length == 1 &&
                     Utils.GlobalParameter.GlobalParameterManager.Instance.Names[0].StartsWith("@@"))
            {
                toolStripMenuItemPackageParam.Enabled = false;
            }
            else
            {
                toolStripMenuItemPackageParam.Enabled = true;
            }

            // Cancel, pause, run and multi-run controls are all disabled while pausing; nothing
            // here re-enables them.
            toolStripMenuItemCancel.Enabled = false;
            toolStripMenuItemPause.Text = "Pause";
            toolStripMenuItemPause.Enabled = false;

            runMultiplePackagesToolStripMenuItem.Enabled = false;

            btnAbort.Enabled = false;
            btnPause.Enabled = false;
            btnRun.Enabled = false;
            toolStripMenuItemRunPackage.Enabled = false;

            try
            {
                // The window tells the user the pause takes effect at the end of the current step,
                // and it shares _completedAbortPauseEvent.
                createProgressWindows("Pause", "Pausing in progress.\nThis will take effect at the end of the current test step.", _completedAbortPauseEvent);

                if (_currentTestCase != null)
                {
                    TestCaseManager.Instance.Pause();
                }
            }
            catch (Exception ex)
            {
                // Errors go to the debug log instead of a message box, and the grid refresh below
                // still runs.
                ex.ReportToDebugLog(_debugLog);
            }

            // Refreshes the row that was selected when the run started.
            UpdateTestsRow(_prevSelectedTestRowind);

            if (_currentTestCase != null)
            {
                // A result of -1 means the test has no row, and the selection is then left
                // unchanged.
                int ind = getTestRow(_currentTestCase);
                if (ind != -1)
                {
                    DGV_TestCases.ClearSelection();
                    DGV_TestCases.Rows[ind].Selected = true;
                }

                // The steps grid is refreshed only when a test case is current.
                FillTestBlocksGrid(_currentTestCase.Uuid);
            }
        }

    }
}
