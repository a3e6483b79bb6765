/*
 * Handles the test-step and test-case grids of the main form (moving, deleting, cloning, ticking
 * steps to run, showing step details) and opens packages from disk. Edits change the test case
 * objects held by TestCaseManager first. The step grid is then redrawn with FillTestBlocksGrid,
 * and step IDs are renumbered from the collection order. Each edit sets packageHasChanges, and its
 * setter turns the Save menu item on or off. Opening a package runs SavePackageCheck, then
 * LoadProjectAndUpdateGui, which calls LoadPackage and UpdateGUI, updates the MRU list and shows
 * any notes for the user.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TestCasesLib;
using TestCase = TestCasesLib.TestCase;
using Intel.PeTS.TDK;
using System.Xml;
using APSCommon;
using System.Threading;
using System.ServiceProcess;
using ConfigMe.DataStructure.Entiteis;
using TestSetPluginsInterface;
using PluginsInterface;
using PetsPowerDataStructure;
using APSCommonUtils;
using ComplianceTool.Properties;
using System.IO;
using Utils.Configuration;
using Utils;
using PackagesManagerLib;
using ConfigCore.DataStructure.Entiteis;
using Power;
using Utils.Exceptions;
using Utils.GlobalParameter;

namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        /// <summary>
        /// Shows the steps of the topmost selected test case. If rows 7, 2 and 5 are selected, the
        /// lowest index (2) is used and its Tag is taken as the test case UUID.
        /// </summary>
        private void DGV_TestCases_SelectionChanged(object sender, EventArgs e)
        {
            // first check that there is only on row selected and bring the relevant TB of the TC
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                // There might be more then one row selected we will cheack the all ones and show the first one (top one)
                int minRowWithFocus = DGV_TestCases.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Index).Min();

                // chack that this row has Tag. we expect that it will have TC UUID
                if (DGV_TestCases.Rows[minRowWithFocus].Tag != null)
                {
                    // The Tag holds the test case Uuid, which is stored on each row when it is
                    // added (see TestClone).
                    Guid tcUuid = (Guid)DGV_TestCases.Rows[minRowWithFocus].Tag;
                    FillTestBlocksGrid(tcUuid);
                }
            }
        }

        /// <summary>
        /// Only acts while nothing is running. The block is removed before it is reinserted, so
        /// destRow counts positions in the list without the moved block. The new ID is 1-based:
        /// dropping a step on row 0 gives it ID 1. The user is asked first only when other steps
        /// reference the block; both branches then do the same move and redraw.
        /// </summary>
        private void DragDropMoveStep(Guid uuid, ITestCase tc, int destRow, int originalRow)
        {
            if (_runningState == Status.NotRunning)
            {
                ILogicTestBlock tb = tc.GetTestBlock(originalRow);
                //check if the test block used by other test block
                if (CheckIfTBUsedByOtherSteps(tb, tc.TestBlocks, false))
                {
                    //open question
                    if (DisplayYesNoQuestion("This test step is used by other test steps, Are you sure you want to move it?", "Move Test Step"))
                    {
                        tc.RemoveTestBlock(originalRow);
                        tb.ID = destRow + 1;
                        tc.AddTestBlockInSpecificPlace(tb, destRow); //move the test block
                        FillTestBlocksGrid(uuid); //re-draw the grid
                    }
                }
                else
                {
                    tc.RemoveTestBlock(originalRow);
                    tb.ID = destRow + 1;
                    tc.AddTestBlockInSpecificPlace(tb, destRow); //move the test block
                    FillTestBlocksGrid(uuid); //re-draw the grid
                }
            }
        }

        /// <summary>
        /// Routes the question through UserDialogManager. The result is true only for Yes and false
        /// for No. Any other response is turned into an exception, so callers never receive an
        /// undecided answer.
        /// </summary>
        private bool DisplayYesNoQuestion(string questionMsg, string testBlockTitle)
        {
            DialogResponse result = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Question, questionMsg, testBlockTitle);
            if (result != DialogResponse.YesResponse && result != DialogResponse.NoResponse)
                throw new Exception("User did not produce input to the presented question");

            return result == DialogResponse.YesResponse;
        }

        /// <summary>
        /// Context-menu entry that clears the run selection of every test step.
        /// </summary>
        private void deelectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnSelectAllTestBlocks();
        }

        /// <summary>
        /// Deletes every selected step row of the first selected test case. Indexes are handled in
        /// descending order so that removing one block does not shift the rows still waiting to be
        /// deleted: with rows 1 and 3 selected, 3 goes first, then 1. Any exception ends the loop
        /// and is shown as an error box.
        /// </summary>
        private void deleteStepToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGV_TestCases.SelectedRows.Count > 0)
                {
                    Guid uuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;

                    ITestCase tc = TestCaseManager.Instance.GetTestCase(uuid);
                    int selectedRow = -1;
                    List<int> selectedIndexes = DGV_TestBlocks.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderByDescending(i => i).ToList();
                    foreach (int rowIndex in selectedIndexes)
                    {
                        //check if step which is used by other step
                        ILogicTestBlock originalTestBlock = tc.GetTestBlock(rowIndex);
                        // Steps that other steps rely on are removed only after the user confirms,
                        // and on this branch the other steps' communication indexes are not
                        // recomputed.
                        if (CheckIfTBUsedByOtherSteps(originalTestBlock, tc.TestBlocks, true))
                        {
                            //open question to the user
                            if (DisplayYesNoQuestion("This test step is used by other test steps, Are you sure you want to delete it?", "Delete Test Step"))
                            {
                                tc.RemoveTestBlock(rowIndex);
                            }
                        }
                        else
                        {
                            // When no other step depends on this one, the communication indexes of
                            // the remaining blocks are recalculated first. The grid is filled with
                            // that array before the block is removed from the test case.
                            ILogicTestBlock[] testBlocks = ChangeStepCommunicationIndexesInDeleteCase(originalTestBlock, tc.TestBlocks);
                            selectedRow = rowIndex;
                            FillTestBlocks(uuid, testBlocks);
                            tc.RemoveTestBlock(selectedRow);
                        }
                    }
                    // Keeps one step row selected after deletion so that the context-menu actions
                    // still have a target.
                    if (DGV_TestBlocks.SelectedRows.Count == 0 && DGV_TestBlocks.RowCount > 0)
                    {
                        DGV_TestBlocks.Rows[0].Selected = true;
                    }
                    UpdateTestInfoTitle(uuid);
                    // Redraws from the test case first, because RearragneTestBlocksID writes its
                    // IDs into the cells of the freshly drawn rows.
                    FillTestBlocksGrid(uuid);
                    RearragneTestBlocksID(tc);

                    // The setter also enables Save when the package has a file name.
                    packageHasChanges = true;
                }
            }
            catch (Exception ex)
            {
                ProgramMessage.ShowErrorMessage(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Opens a modal list of the selected step's plugin parameters. Nothing opens when the
        /// plugin manager returns no parameters.
        /// </summary>
        private void displayStepInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Guid uuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
            int testBlockIndex = DGV_TestBlocks.SelectedRows[0].Index;
            ILogicTestBlock testBlock = TestCaseManager.Instance.GetTestCase(uuid).GetTestBlock(testBlockIndex);
            List<StepParameter> testbblockTBProperty = TestSetPluginsInterface.TestSetPluginsManager.Me.GetTBPropertyInfo(testBlock);
            if (testbblockTBProperty.Count > 0)
            {
                using (StepParametersInfo stepPropertiesForm = new StepParametersInfo(testBlock.Name, testbblockTBProperty))
                {
                    stepPropertiesForm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens a non-modal description window for the selected step. The parameters are fetched
        /// with the second argument set to true, and the text comes from the step's XML
        /// documentation file, looked up by the block's Fullname.
        /// </summary>
        private void diplaySetupStepDiscriptoinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Guid uuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
            int testBlockIndex = DGV_TestBlocks.SelectedRows[0].Index;
            ILogicTestBlock testBlock = TestCaseManager.Instance.GetTestCase(uuid).GetTestBlock(testBlockIndex);
            List<StepParameter> testbblockTBProperty = TestSetPluginsInterface.TestSetPluginsManager.Me.GetTBPropertyInfo(testBlock, true);

            string discription = GetStepDescripton(testBlock.Fullname);
            if (testbblockTBProperty.Count >= 0)
            {
                TestStepDescription infoForm = new TestStepDescription(discription, testbblockTBProperty, testBlock);
                infoForm.BringToFront();
                infoForm.Show();
            }
        }

        /// <summary>
        /// Reads the description from .\Docs\StepsData\&lt;name&gt;\&lt;name&gt;.xml, relative to
        /// the current directory; "Foo" maps to .\Docs\StepsData\Foo\Foo.xml. If the file is
        /// missing, the document stays empty, the XPath finds no nodes, and the method returns the
        /// empty string.
        /// </summary>
        private string GetStepDescripton(string stepName)
        {
            XmlDocument doc;
            string stepDesCription = "";
            string stepDoc = @".\Docs\StepsData\" + stepName;
            stepDoc = stepDoc + @"\" + stepName + ".xml";
            // Setting XmlResolver to null on both the document and the reader stops external
            // entities and DTDs from being fetched while loading.
            doc = new XmlDocument() { XmlResolver = null };

            if (File.Exists(stepDoc))
            {
                using (StreamReader sr = new StreamReader(stepDoc))
                {
                    using (XmlReader reader = XmlReader.Create(sr, new XmlReaderSettings { XmlResolver = null }))
                    {
                        doc.Load(reader);
                    }
                }
            }
            // The absolute path only matches Description elements directly under a root element
            // named Step.
            XmlNodeList elemList = doc.SelectNodes("/Step/Description");
            foreach (XmlNode xn in elemList)
            {
                if (xn.LastChild != null)
                {

                    // The loop overwrites the result, so with several Description elements the
                    // last one with a child wins. Any literal "]]>" left in the text is removed.
                    stepDesCription = xn.LastChild.Value.Replace("]]>", string.Empty);
                }
            }
            return stepDesCription;

        }

        private void toolStripSelectStep_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                //chenges the test to selected
                var tcUuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                ITestCase tc = TestCaseManager.Instance.GetTestCase(tcUuid);
                // Run flags of steps are ticked only when the parent test case itself is marked to
                // run.
                if (tc.RunTest)
                {
                    // This changes the grid's Run cells rather than the model. RefreshEdit makes
                    // the checkbox show the new value at once.
                    foreach (var row in DGV_TestBlocks.SelectedRows)
                    {
                        (row as DataGridViewRow).Cells[TBColumns.TestBlockRun.ToString()].Value = true;
                        (row as DataGridViewRow).Selected = true;
                        (row as DataGridViewRow).DataGridView.RefreshEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Marks the right-clicked step and every step after it to run, in the model, then redraws.
        /// With 5 rows and a clicked index of 2, blocks 2, 3 and 4 are set.
        /// </summary>
        private void selectThisTestStepAndAllBellow_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                //chenges the test cases to selected

                var tcUuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                ITestCase tc = TestCaseManager.Instance.GetTestCase(tcUuid);

                // The loop is bounded by the grid's row count, so it relies on the grid and
                // TestBlocks having the same length.
                for (int i = _contextMenuStepsRowIndex; i < DGV_TestBlocks.Rows.Count; i++)
                {
                    tc.TestBlocks[i].RunTest = true;
                }

                FillTestBlocksGrid(tcUuid); //reflect the change in the Grid
            }
        }

        /// <summary>
        /// Marks steps 0 through the right-clicked index, inclusive, to run; index 2 sets blocks 0,
        /// 1 and 2. Unlike toolStripSelectStep, it does not check the test case's RunTest.
        /// </summary>
        private void selectThisTestStepAndAllAbove_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                //Changes the test cases to selected
                var tcUuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                ITestCase tc = TestCaseManager.Instance.GetTestCase(tcUuid);

                for (int i = 0; i <= _contextMenuStepsRowIndex; i++)
                {
                    tc.TestBlocks[i].RunTest = true;
                }
                FillTestBlocksGrid(tcUuid);
            }
        }

        /// <summary>
        /// Clears the Run cell of every selected step row and keeps those rows selected.
        /// </summary>
        private void toolStripUnselectStep_Click(object sender, EventArgs e)
        {
            foreach (var row in DGV_TestBlocks.SelectedRows)
            {
                (row as DataGridViewRow).Cells[TBColumns.TestBlockRun.ToString()].Value = false;
                (row as DataGridViewRow).Selected = true;
            }
        }

        /// <summary>
        /// Set the ID to be exactly as the regure to the grid rows
        /// </summary>
        /// <param name="tc"></param>
        private void RearragneTestBlocksID(ITestCase tc)
        {
            // IDs become 1..n in collection order, and each is written to the grid row at the same
            // position. The grid must therefore have at least as many rows as the test case has
            // blocks.
            int step = 0;
            foreach (ILogicTestBlock tb in tc.TestBlocks)
            {
                tb.ID = step + 1;
                DGV_TestBlocks[TBColumns.TestBlockID.ToString(), step].Value = tb.ID;
                step++;
            }
        }

        /// <summary>
        /// Moves a test case one row down in both TestCaseManager and the grid; the last row is
        /// left alone. For rowIndex 2, a clone is inserted at 4, after the next row. Removing the
        /// original at 2 then leaves the clone at 3, which is rowIndex + 1.
        /// </summary>
        private void TestMoveDown(int rowIndex)
        {
            if (rowIndex < DGV_TestCases.Rows.Count - 1)
            {
                TestCaseManager.Instance.Move((Guid)DGV_TestCases.Rows[rowIndex].Tag, rowIndex + 1);
                bool rowSelected = false;
                if (DGV_TestCases.Rows[rowIndex].Selected)
                {
                    rowSelected = true;
                }
                // The cell values are copied into the inserted clone one by one in the loop below.
                DGV_TestCases.Rows.InsertRange(rowIndex + 2, new DataGridViewRow[] { (DataGridViewRow)DGV_TestCases.Rows[rowIndex].Clone() });
                for (int i = 0; i < DGV_TestCases.Columns.Count; i++)
                {
                    DGV_TestCases.Rows[rowIndex + 2].Cells[i].Value = DGV_TestCases.Rows[rowIndex].Cells[i].Value;
                }
                DGV_TestCases.Rows.RemoveAt(rowIndex);
                // Selection moves with the row only if the row was selected before the move.
                if (rowSelected)
                {
                    // new message if step is selected.
                    DGV_TestCases.ClearSelection();
                    DGV_TestCases.Rows[rowIndex + 1].Selected = true;
                }
                packageHasChanges = true;
                RearragneTestCasesID();
            }
        }

        /// <summary>
        /// Duplicates a test case through the TestCase copy constructor and shows its property
        /// dialog; "Boot" becomes "Boot- Copy". Cancelling returns before the clone is added and
        /// before the package is marked changed. When the manager's object is not a TestCase,
        /// nothing is added, but the flag and titles are still updated.
        /// </summary>
        private void TestClone(int rowIndex)
        {
            var tmpTestCase = TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[rowIndex].Tag) as TestCase;
            if (tmpTestCase != null)
            {
                ITestCase tc = new TestCase(tmpTestCase);

                // Replacing name by adding " - Copy"
                tc.Name = string.Format("{0}- Copy", tc.Name);

                //For TestItemID
                foreach (ILogicTestBlock tb in tc.TestBlocks)
                {
                    // Points each copied block's Parent at the new test case. Blocks are looked up
                    // by ID, so with duplicate IDs the first match receives the assignment each
                    // time.
                    tc.TestBlocks.Where(r => r.ID == tb.ID).FirstOrDefault().Parent = tc;
                }

                //Open Property window
                using (TestCasePropertiesFrm testcasePropertyForm = new TestCasePropertiesFrm(ref tc))
                {
                    // The handler marks the package changed whenever the dialog raises the event,
                    // even if the dialog is later cancelled.
                    testcasePropertyForm.PackageChangeEvent += () => { packageHasChanges = true; };
                    testcasePropertyForm.ShowDialog();
                    if (testcasePropertyForm.DialogResult != DialogResult.OK)
                    {
                        return;
                    }

                }

                TestCaseManager.Instance.AddTestCase(tc);

                // Adds the new row at the end, numbered RowCount + 1. RearragneTestCasesID below
                // renumbers all rows anyway.
                int rowNum = DGV_TestCases.Rows.Add(new object[] { (DGV_TestCases.RowCount + 1).ToString(), tc.RunTest, tc.Name, tc.Description, tc.LoopCounter, tc.FailureBehavior.ToString(), tc.CurrentStatus.ToString() });
                DGV_TestCases.Rows[rowNum].Tag = tc.Uuid;

            }
            packageHasChanges = true;
            RearragneTestCasesID();
            UpdatePackageInfoTitle();
        }

        /// <summary>
        /// Keyboard shortcuts for the test case grid, active only in edit mode, when the grid has
        /// rows and a step context row is recorded (-1 means none). Delete removes the selected
        /// cases; Ctrl+C clones the case at _contextMenuTCRowIndex.
        /// </summary>
        private void DGV_TestCases_KeyUp(object sender, KeyEventArgs e)
        {
            if (DGV_TestCases.RowCount == 0)
            {
                return;
            }
            // This check is mandtory beacse the whole class listeninig at the User events

            if (_contextMenuStepsRowIndex == -1)
            {
                return;
            }
            if (_editMode)
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        DeleteSelectedTestCases();
                        break;

                    case Keys.C:
                        if (e.Control)
                        {
                            TestClone(_contextMenuTCRowIndex);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Finds whether the steps in the sub-test around index hold both ticked and unticked Run
        /// cells, and where that sub-test ends. A block with a non-empty SubTestName starts a
        /// sub-test. The flags are passed by ref and are never reset here, so values the caller
        /// sets beforehand carry over.
        /// </summary>
        private void SubTestRelatedStepsSelected(int index, out int lastRowInSubTest, ref bool selectedFound, ref bool unselectedFound)
        {    // Checking search upwards

            int curRow = index;

            // Scans upward, counting each row's Run state before testing the stop condition. A row
            // that starts a sub-test is therefore counted, and the scan stops there.
            while (curRow >= 0)
            {
                if ((bool)DGV_TestBlocks.Rows[curRow].Cells[TBColumns.TestBlockRun.ToString()].Value)
                    selectedFound = true;
                else
                    unselectedFound = true;
                if ((selectedFound && unselectedFound) || ( (DGV_TestCases.SelectedRows.Count > 0) && (!string.IsNullOrEmpty(TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[DGV_TestCases.SelectedRows[0].Index].Tag).TestBlocks[curRow].SubTestName))))
                    break;
                curRow--;
            }


            curRow = index;
            // Scans downward from index. The starting row may itself begin a sub-test, but a later
            // sub-test start stops the scan before that row is counted.
            while (curRow < DGV_TestBlocks.Rows.Count) 
            {
                if ((DGV_TestCases.SelectedRows.Count > 0) && (!string.IsNullOrEmpty(TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[DGV_TestCases.SelectedRows[0].Index].Tag).TestBlocks[curRow].SubTestName)) && (curRow != index))
                    break;
                if ((bool)DGV_TestBlocks.Rows[curRow].Cells[TBColumns.TestBlockRun.ToString()].Value)
                    selectedFound = true;
                else
                    unselectedFound = true;
                if (selectedFound && unselectedFound)
                    break;
                curRow++;
            }

            // If rows 4 and 0 start sub-tests and index is 1, the scan stops at row 4 and gives 3
            // (unless both flags were set earlier). If the scan stops because both states were
            // seen, the result is the row before the current one.
            lastRowInSubTest = curRow - 1;
            return;
        }

        /// <summary>
        /// Falls back to a fixed default install folder and caches it in the field when no path has
        /// been set.
        /// </summary>
        public string FlowManagerPath
        {
            get
            {
                if (string.IsNullOrEmpty(_flowManagerPath))
                {
                    _flowManagerPath = @"C:\Program Files\Intel\AWS\";
                }
                return _flowManagerPath;
            }
        }

        /// <summary>
        /// Reports NotRunning when no multiple-packages form has been created.
        /// </summary>
        public frmRunMultiplePackages.Status RunMultipleStatus
        {
            get
            {
                if (formRunMultiple != null)
                {
                    return formRunMultiple.RunningState;
                }
                return frmRunMultiplePackages.Status.NotRunning;
            }
        }

        /// <summary>
        /// True when the executable named _flowManagerName exists in FlowManagerPath.
        /// </summary>
        public bool IsFlowMangerInstalled
        {
            get
            {
                return File.Exists(Path.Combine(FlowManagerPath, _flowManagerName));
            }
        }

        /// <summary>
        /// The first selected SUT, or null when none is selected.
        /// </summary>
        public ConfigCore.DataStructure.Entiteis.SystemEntity SelectedSUT
        {
            get
            {
                return _selectedSuts.FirstOrDefault();
            }
        }

        private ConfigCore.ConfigEngine.ConfigRepository ConfigRepository
        {
            get
            {
                return ConfigCore.ConfigEngine.ConfigRepository.Instance;
            }
        }

        /// <summary>
        /// File name of the current package without its folder. Path.GetFileName returns null for a
        /// null path.
        /// </summary>
        private static string _currentPackageName
        {
            get
            {
                return Path.GetFileName(TestCaseManager.Instance.CurrentPacakgeFileName);
            }
        }

        /// <summary>
        /// Unsaved changes count only while a package is loaded. The setter always stores the
        /// value, but the Save item changes only when the current file name differs from
        /// _newPackageName.
        /// </summary>
        private bool packageHasChanges
        {
            get
            {
                return _packageHasChanges && PackageLoaded;
            }
            set
            {
                _packageHasChanges = value;
                if (!TestCaseManager.Instance.CurrentPacakgeFileName.Equals(_newPackageName))
                {
                    toolStripMenuItemSave.Enabled = _packageHasChanges;
                }
            }
        }

        /// <summary>
        /// A package counts as loaded whenever TestCaseManager holds a file name.
        /// </summary>
        private static bool PackageLoaded
        {
            get
            {
                return TestCaseManager.Instance.CurrentPacakgeFileName != null;
            }
        }

        /// <summary>
        /// _silent is stored before InitializeComponent. Both main-thread events share one handler,
        /// so work from plugin threads and user dialogs is routed through this form. The Excel-log
        /// and log result directories are created up front.
        /// </summary>
        public MainDesign(bool silent)
        {
            _silent = silent;
            InitializeComponent();
            UpdateGeneratePreWorkLabel();
            UpdateAutomationConfigurationLabel();
            _selectedSuts = new List<ConfigCore.DataStructure.Entiteis.SystemEntity>(0);
            nullAMTProperties = new ConfigCore.DataStructure.Entiteis.SystemEntity();
            _SutsMenuOpend = false;
            UserDialogManager.Me.UserDialogEvent += ShowPluginUserDialog;
            UserDialogManager.Me.SetTimeStateEvent += OnSetTimeStateEvent;
            ThreadContextManager.RunFromMainThreadEvent += RunCodeFromMainThread;
            ThreadContextManager.RunFromMainThreadEvent2 += RunCodeFromMainThread;
            AMT_SW_GUI.MessageManager.InitMessageManager(Properties.Resources.tray_icon16x16);
            // Both reset events start unsignaled, so the first wait blocks until a Set.
            _completedAbortPauseEvent = new AutoResetEvent(false);
            Utils.General.CreateReportDirectories(AppConfig.ResultsExcelLogsLocation);
            Utils.General.CreateReportDirectories(AppConfig.ResultsLogsLocation);
            _progressChangedResetEvent = new AutoResetEvent(false);
            toolStripMenuItemAPSControls.Checked = false;
            apS_Panel_Controls.Visible = false;
            generateExcelTemplateToolStripMenuItem.Visible = AppConfig.EnablePreWorkGeneration;
        }

        internal Status RunningState
        {
            get
            {
                return _runningState;
            }
        }

        /// <summary>
        /// Syncs menu checkmarks with persisted settings. A non-Android SUT shows the SysScope item
        /// according to config and leaves General Parameters unchanged. An Android SUT hides
        /// SysScope and enables General Parameters. With no SUT, SysScope is hidden and General
        /// Parameters disabled.
        /// </summary>
        public void SetInfoReader()
        {
            FWSTSMenuItem.Checked = Power.Properties.Settings.Default.CheckFWSTSDataCollection;
            collectTestOperatorDataOnFailureToolStripMenuItem.Checked = Utils.Properties.Settings.Default.CollectTestOperatorDataOnFailure;
            audibleNotificationsDuringTestingMenuItem.Checked = Utils.Properties.Settings.Default.AudibleNotificationsDuringTesting;
            tsmVerifyPlatformDevices.Checked = Utils.Properties.Settings.Default.RunVerifyPlatformDevicesTestStep;
            tsmSkipGetBatteryChargeRemaining.Checked = Utils.Properties.Settings.Default.SkipGetBatteryChargeRemainingTestStep;
            if (SelectedSUT != null && !SelectedSUT.IsAndroidOS)
            {
                SysScope_InfoToolStripMenuItem.Visible = AppConfig.ShowIncludeSysScope;
                SysScope_InfoToolStripMenuItem.Checked = Properties.Settings.Default.IncludeSysScopeInfo;
            }
            else if (SelectedSUT != null && SelectedSUT.IsAndroidOS)
            {
                SysScope_InfoToolStripMenuItem.Visible = false;
                GeneralParametersToolStripMenuItem.Enabled = true;
            }
            else
            {
                SysScope_InfoToolStripMenuItem.Visible = false;
                GeneralParametersToolStripMenuItem.Enabled = false;
            }
            CheckFlowManagerExe();
        }

        /// <summary>
        /// Repeats the visibility rules, so a SysScope item that is checked but hidden still yields
        /// false.
        /// </summary>
        public bool IncludeSysScopeInfo
        {
            get
            {
                ConfigCore.DataStructure.Entiteis.SystemEntity sut = SelectedSUT;
                return sut != null && !sut.IsAndroidOS && SysScope_InfoToolStripMenuItem.Checked && AppConfig.ShowIncludeSysScope;
            }
        }

        /// <summary>
        /// Loads the package whose path is stored in the MRU item's Name, after the save prompt.
        /// Run-multiple mode is left afterwards and the first edit panel is collapsed.
        /// </summary>
        private void MRUMenuItemClick(object sender, EventArgs e)
        {
            if (DialogResult.Cancel == SavePackageCheck())
            {
                return;
            }
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                ProgramMessage.ShowErrorMessage("Unable to load package file", "Error");
                return;
            }
            openProjectFileDialog.FileName = menuItem.Name;
            LoadProjectAndUpdateGui(menuItem.Name);
            if (_runMultiple)
            {
                SplitterEditGrids.Panel1Collapsed = true;
                _runMultiple = false;
            }
        }

        private void toolStripMenuItemOpen_Click(object sender, EventArgs e)
        {
            if (DialogResult.Cancel == SavePackageCheck())
            {
                return;
            }
            // The dialog opens only when no unsaved changes remain after SavePackageCheck.
            if (!packageHasChanges)
            {
                // Starts in the SUT-specific packages folder when it exists, otherwise in the root
                // Packages folder.
                openProjectFileDialog.InitialDirectory = Directory.Exists(GetFolderPathAndRootPackagesFolder().Item1) ? GetFolderPathAndRootPackagesFolder().Item1 : GetFolderPathAndRootPackagesFolder().Item2;
                if (openProjectFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    LoadProjectAndUpdateGui(openProjectFileDialog.FileName);
                    if (_runMultiple)
                    {
                        SplitterEditGrids.Panel1Collapsed = true;
                        _runMultiple = false;
                    }
                }
            }
        }

        private void toolStripMenuItemSearchTestCases_Click(object sender, EventArgs e)
        {
            using (FindTestCase findForm = new FindTestCase(Directory.Exists(GetFolderPathAndRootPackagesFolder().Item1) ? GetFolderPathAndRootPackagesFolder().Item1 : GetFolderPathAndRootPackagesFolder().Item2))
            {
                // The find form loads the chosen package through the same path as Open.
                findForm.LoadSelectedPackageEvent += LoadProjectAndUpdateGui;
                findForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Returns (SUT-specific folder, root Packages folder under the startup path). Platform and
        /// size keep their defaults unless the SUT is a MeEntity, not a SimpleEntity, and
        /// IsTxeExtension is false. Exceptions are only logged, so folderPath can come back empty.
        /// Directory.Exists("") is false, which makes callers fall back to the root folder.
        /// </summary>
        public Tuple<string, string> GetFolderPathAndRootPackagesFolder()
        {
            string folderPath = string.Empty;
            string rootPackagesFolder = string.Empty;
            try
            {
                APSCommon.General.PlatformVersion platform = default(APSCommon.General.PlatformVersion);
                PlatformSize platformSize = default(PlatformSize);
                rootPackagesFolder = Path.Combine(Application.StartupPath, "Packages");
                if (SelectedSUT != null && !IsTxeExtension && !(SelectedSUT is ConfigCore.DataStructure.Entiteis.SimpleEntity))
                {
                    ConfigMe.DataStructure.Entiteis.MeEntity meEntity = SelectedSUT as ConfigMe.DataStructure.Entiteis.MeEntity;
                    if (meEntity != null)
                    {
                        platform = meEntity.SystemBlock.PlatformData.Platform;
                        platformSize = meEntity.MeBlock.MEPlatformSize;
                    }
                }
                folderPath = PackagesManager.Instance.GetSelectSUTPackagesFolderPath(rootPackagesFolder, SelectedSUT, platform, platformSize);
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
            return Tuple.Create(folderPath, rootPackagesFolder);
        }

        /// <summary>
        /// Run and Save As depend on a package being loaded; Failure Behavior also requires that
        /// nothing is running. Package parameters are enabled only in edit mode when there are no
        /// global parameters, and disabled when the only one starts with "@@". In every other case
        /// they are enabled.
        /// </summary>
        private void EnableGUIControls()
        {
            btnRun.Enabled = PackageLoaded;
            toolStripMenuItemRunPackage.Enabled = PackageLoaded;
            DisableEnableMenuItemSelection(toolStripMenuItemFailureBehavior, PackageLoaded && _runningState != Status.Running);
            toolStripMenuItemSaveAs.Enabled = PackageLoaded;
            if (GlobalParameterManager.Instance.Names.Length == 0)
            {
                toolStripMenuItemPackageParam.Enabled = _editMode;
            }
            else if (GlobalParameterManager.Instance.Names.Length == 1 && GlobalParameterManager.Instance.Names[0].StartsWith("@@"))
            {
                toolStripMenuItemPackageParam.Enabled = false;
            }
            else
            {
                toolStripMenuItemPackageParam.Enabled = true;
            }
        }

        /// <summary>
        /// Turns the main menus and the Report button on or off together.
        /// </summary>
        private void SetUIControls(bool enable)
        {
            toolStripMenuItemPackage.Enabled = enable;
            toolStripMenuItemView.Enabled = enable;
            ToolStripMenueItemReport.Enabled = enable;
            toolStripMenuItemRun.Enabled = enable;
            settingsToolStripMenuItem.Enabled = enable;
            btnReport.Enabled = enable;
        }

        private void LoadProjectAndUpdateGui(string fileName)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // On a failed load, the grid is cleared only when no earlier package is still
                // loaded; otherwise the previous package stays on screen.
                if (!LoadPackage(fileName))
                {
                    if (!PackageLoaded)
                    {
                        ClearGUI();
                    }
                    return;
                }
                openProjectFileDialog.FileName = fileName;
                // The change flag is cleared after the GUI update, and the file joins the MRU list
                // only if UpdateGUI succeeded.
                bool guiUpdated = UpdateGUI();
                packageHasChanges = false;
                if (guiUpdated)
                {
                    _mruManager.UpdateMRUList(fileName);
                }

                StringBuilder notes = new StringBuilder();
                if (!_runMultiple)
                {
                    if (TestCaseManager.Instance.TestCases.Length == 0)
                    {
                        notes.AppendLine("Either the tests are hidden because they are not applicable for the current SUT or the package is empty.");
                    }
                    else
                    {
                        // SingleOrDefault throws if the parameter appears more than once, and
                        // bool.Parse throws on text other than true or false. Either error lands
                        // in the catch below and is shown as an error.
                        var hideParameter = PackagesManager.Instance.Package.PackageParameters.SingleOrDefault(s => s.Name == "HideTheHiddenPrerequisites");
                        if (TestCaseManager.Instance.HasSomeHiddenTestItems && (hideParameter == null || !bool.Parse(hideParameter.Value)))
                        {
                            notes.AppendLine("Some tests / steps were hidden from the package since they are not applicable for the current SUT.");
                        }
                    }
                }
                if (PackagesManager.Instance.Package.NotesToUser.Count != 0 && !_runMultiple)
                {
                    if (notes.Length > 0)
                    {
                        notes.AppendLine();
                    }
                    notes.AppendLine("Please notice the following:  ");
                    foreach (var note in PackagesManager.Instance.Package.NotesToUser)
                    {
                        // Literal backslash-n sequences in the note text become real line breaks.
                        notes.AppendLine(" •  " + note.Value.Replace("\\n", Environment.NewLine));
                    }
                }

                string message = notes.ToString();
                // During an automated Run action, notes use ProgramMessage; otherwise they use the
                // tray MessageManager.
                if (AutomatedGui.Action == AutomatedGui.GuiAction.Run && !string.IsNullOrEmpty(message))
                {
                    ProgramMessage.ShowMessage(message, "Notes to User");
                }
                else if (!string.IsNullOrEmpty(message))
                {
                    AMT_SW_GUI.MessageManager.ShowMessage(message, "Notes to User");
                }
            }
            catch (Exception ex)
            {
                AMT_SW_GUI.MessageManager.ShowErrorMessage(ex.Message, "Error");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Validates and loads the file. Filtering for the SUT is passed as true only when a SUT is
        /// selected and the form is not in edit mode. Any exception shows an error box and returns
        /// false.
        /// </summary>
        private bool LoadPackage(string Filename)
        {
            try
            {
                TestCaseManager.IsValidPackage(Filename);
                List<Prerequisites.Core.PrerequisitAttribute> supportedPrerequisites = Prerequisites.Core.PrerequisitesManager.Instance.SupportedPrerequisites;
                if (SelectedSUT != null && !_editMode)
                {
                    TestCaseManager.Instance.Load(Filename, supportedPrerequisites, true, _checkPackageFailureBehavior);
                }
                else
                {
                    TestCaseManager.Instance.Load(Filename, supportedPrerequisites, false, true);
                }

                // Keeps the text after the first "Packages" occurrence: "C:\Tool\Packages\A\b.xml"
                // gives "\A\b.xml", while "C:\MyPackages\Packages\x" gives "\Packages\x". A path
                // without "Packages" is kept whole.
                int packagesIndex = Filename.IndexOf("Packages");
                if (packagesIndex == -1)
                {
                    LoadDefaultParameters.Instance.CurrentPackageName = Filename;
                }
                else
                {
                    packagesIndex += "Packages".Length;
                    LoadDefaultParameters.Instance.CurrentPackageName = Filename.Substring(packagesIndex);
                }
                // Stored default parameter values are cleared whenever any exist.
                if (LoadDefaultParameters.Instance.OriginalValues != null)
                {
                    LoadDefaultParameters.Instance.Clear();
                }
                editPackageToolStripMenuItem.Enabled = !_editMode;
                return true;
            }
            catch (Exception ex)
            {
                // The inner exception's message is shown when there is one, otherwise the outer
                // one's.
                Exception error = ex.InnerException ?? ex;
                ProgramMessage.ShowErrorMessage(string.Format("Unable to load package:\n{0}", error.Message), "Error");
                return false;
            }
        }
    }       // Class MainDesign
}           // Namespace ComplianceTool
