/*
 * Drives the main form's test-case grid and its run-multiple packages grid, with
 * TestCaseManager.Instance as the shared model for both. Each test-case row keeps its test's Guid
 * in Tag, and every edit, select or delete handler uses that Guid to reach the model.
 * FillTestBlocksGrid then draws the steps of the first selected test. In run-multiple mode a
 * package order is read from XML, the packages directory is scanned, and DGV_Packages is filled,
 * where column 3 holds a run status and column 4 a report path that turns the status into a
 * clickable link. Rows are reordered by drag and drop through MouseDown, CellMouseMove, DragEnter
 * and DragDrop, which share _dragBoxFromMouseDown, and _statusFilled and IsSkipped carry run
 * results between calls.
 */
namespace ComplianceTool
{
    using log4net;
    using PackagesManagerLib;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq.Expressions;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Utils;
    using Utils.Configuration;
    using Utils.GlobalParameter;
    using TestCasesLib;
    using Intel.PeTS.TDK;
    using System.Linq;
    using ConfigMe.DataStructure.Entiteis;
    using ConfigCore.DataStructure.Entiteis;
    using APSCommon.General;
    using CommandLineInterface;
    using APSCommon;
    using AMT_SW_GUI;
    using ComplianceTool.Properties;
    using PetsPowerDataStructure;

    public partial class MainDesign : Form
    {
        /// <summary>
        /// Only works once a package file is loaded. It builds an empty test with RunTest on and
        /// opens the properties form with row index -1, unlike the Properties menu, which passes a
        /// real row and Guid. The form reports edits through PackageChangeEvent and building
        /// through tcb_buildTestCase.
        /// </summary>
        private void CreateNewTest()
        {
            if (String.IsNullOrEmpty(TestCaseManager.Instance.CurrentPacakgeFileName))
            {
                ProgramMessage.ShowErrorMessage("In order to add a test you need to create a package first.", "Error");
                return;
            }

            ITestCase tc = TestCaseManager.Instance.Factory.CreateTestCase("", "");
            tc.RunTest = true;
            using (TestCasePropertiesFrm frmTestCaseProperties = new TestCasePropertiesFrm(ref tc, -1))
            {
                frmTestCaseProperties.PackageChangeEvent += () => packageHasChanges = true;
                frmTestCaseProperties.buildTestCase += this.tcb_buildTestCase;
                frmTestCaseProperties.ShowDialog();
            }
            UpdatePackageInfoTitle();

            // This only ever enables the add-steps control, once at least one test exists;
            // DeleteSelectedTestCases disables it again when the grid empties.
            if (TestCaseManager.Instance.TestCases.Length > 0) addTestSteps1.Enabled = true;
        }

        private void EditModeStateChange(bool newState)
        {
            try
            {
                // The flag is stored before the UI is switched, so it keeps the new value even if
                // ShowEditModeItems throws and the error box is shown.
                _editMode = newState;
                ShowEditModeItems(_editMode);
            }
            catch (Exception ex)
            {
                ProgramMessage.ShowErrorMessage("An Error Occured in Switching EditMode.\nMessage:" + ex.Message, "Error");
            }            
        }
                             
        private void toolStripDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedTestCases();
        }

        /// <summary>
        /// Each selected row's Tag Guid finds its test. Tests that have steps need a Yes before
        /// removal, while empty tests are removed without asking. One No answer sets isOk false,
        /// and then the reselect, renumbering, title update and change flag are all skipped for the
        /// whole call, even if other rows were removed.
        /// </summary>
        private void DeleteSelectedTestCases()
        {
            bool isOk = true;

            foreach (DataGridViewRow row in DGV_TestCases.SelectedRows)
            {
                Guid uuid = (Guid)DGV_TestCases.Rows[row.Index].Tag;
                if (TestCaseManager.Instance.GetTestCase(uuid).TestBlocks.Length > 0)//if there are steps in the test
                {
                    if (DisplayYesNoQuestion("Are you sure you want to delete this test?", "Delete Test"))
                    {
                        TestCaseManager.Instance.RemoveTestCase(uuid);
                        DGV_TestCases.Rows.Remove(DGV_TestCases.Rows[row.Index]);
                    }
                    else
                    {
                        isOk = false;
                    }
                }
                else
                {
                    TestCaseManager.Instance.RemoveTestCase(uuid);
                    DGV_TestCases.Rows.Remove(DGV_TestCases.Rows[row.Index]);
                }
            }

            if (isOk == true)
            {
                // Reselects the first row after a delete so the steps grid still has a test to
                // show.
                if (DGV_TestCases.SelectedRows.Count == 0 && DGV_TestCases.RowCount > 0)
                {
                    DGV_TestCases.Rows[0].Selected = true;
                }

                // Runs only after the rows are removed, so it sees just the remaining tests.
                RearragneTestCasesID();

                // With no tests left, the steps grid, its header and the add-steps control are
                // cleared, because no test remains to own them.
                if (DGV_TestCases.RowCount == 0)
                {
                    DGV_TestBlocks.Rows.Clear();
                    innerGrid2.ChangeHeaderLabelText("");
                    addTestSteps1.Enabled = false;
                }

                UpdatePackageInfoTitle();
                packageHasChanges = true;
            }         
        }
     
        private void toolStripSelect_Click(object sender, EventArgs e)
        {
            SelectSelectedTests();
        }

        /// <summary>
        /// The model's RunTest and the TestCaseRun checkbox are set together so the grid and the
        /// test stay in step; the row also stays selected.
        /// </summary>
        private void SelectSelectedTests()
        {
            foreach (DataGridViewRow row in DGV_TestCases.SelectedRows)
            {
                Guid uuid = (Guid)row.Tag;
                TestCaseManager.Instance.GetTestCase(uuid).RunTest = true;
                row.Cells["TestCaseRun"].Value = true;
                row.Selected = true;
            }
        }
        /// <summary>
        /// Mirror of SelectSelectedTests: the model and the checkbox are both cleared for every
        /// selected row.
        /// </summary>
        private void toolStripUnselect_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in DGV_TestCases.SelectedRows)
            {
                Guid uuid = (Guid)row.Tag;
                TestCaseManager.Instance.GetTestCase(uuid).RunTest = false;
                row.Cells["TestCaseRun"].Value = false;
                row.Selected = true;
            }
        }
        private void toolStripProperties_Click(object sender, EventArgs e)
        {
            // Uses the row recorded when the context menu opened, not the current selection, and
            // hands both that index and the Guid to the form.
            Guid tcUuid = (Guid)DGV_TestCases.Rows[_contextMenuTCRowIndex].Tag;
            ITestCase tc = TestCaseManager.Instance.GetTestCase(tcUuid);

            using (TestCasePropertiesFrm frmTestCaseProperties = new TestCasePropertiesFrm(ref tc, _contextMenuTCRowIndex, tcUuid))
            {
                frmTestCaseProperties.PackageChangeEvent += () => packageHasChanges = true;
                frmTestCaseProperties.buildTestCase += this.tcb_buildTestCase;
                frmTestCaseProperties.ShowDialog();
            }
        }
        private void toolStripClone_Click(object sender, EventArgs e)
        {
            TestClone(_contextMenuTCRowIndex);
        }
        private void toolStripMoveUp_Click(object sender, EventArgs e)
        {
            TestMoveUp(_contextMenuTCRowIndex);
        }
        private void toolStripMoveDown_Click(object sender, EventArgs e)
        {
            TestMoveDown(_contextMenuTCRowIndex);
        }
        private void toolStripMenuItemSelect_Click(object sender, EventArgs e)
        {
            SelectAllTestBlocks();
        }
        /// <summary>
        /// Set by CheckIfSkipped and GridPackageStatus and cleared by IntializeStatus.
        /// GridPackageStatus only ever sets it to true, so a stale true lasts until one of the
        /// other two runs.
        /// </summary>
        private bool IsSkipped { get; set; }
        public string PackageReportName { get; set; }

        /// <summary>
        /// Counts tests in Skipped, NOTRUN_FAILURE or NotRun, and marks the package skipped only
        /// when that count equals the number of tests. With zero tests, 0 == 0 also marks it
        /// skipped. Example: 3 tests where 2 are NotRun and 1 passed gives 2 ≠ 3, so IsSkipped
        /// keeps its earlier value. The status is then chosen in this order: Aborted, Passed,
        /// Failed, Skipped, and otherwise Partially Failed.
        /// </summary>
        private void GridPackageStatus(int rowIndex)
        {
            int skippedCount = 0;

            foreach (ITestCase test in TestCaseManager.Instance.TestCases)
            {
                if (test.CurrentStatus == Status.Skipped || test.CurrentStatus == Status.NOTRUN_FAILURE || test.CurrentStatus == Status.NotRun)
                {
                    skippedCount++;
                }
            }

            if (skippedCount == TestCaseManager.Instance.TestCases.Length)
            {
                IsSkipped = true;
            }

            // A text-and-image cell replaces the plain cell in column 3 so the status shows with
            // an icon; RefreshGrid later swaps it back to a text cell.
            using (DataGridViewTextAndImageCell cwText = new DataGridViewTextAndImageCell())
            {
                if (TestCaseManager.Instance.IsAborted && !IsSkipped)
                {
                    cwText.Value = "Aborted";
                    cwText.ImageValue = Resources.icon_abort;
                }
                else if (TestCaseManager.Instance.IsAllPass && !IsSkipped)
                {
                    cwText.Value = "Passed";
                    cwText.ImageValue = Resources.icon_succeed;
                }
                else if (TestCaseManager.Instance.IsAllFail && !IsSkipped)
                {
                    cwText.Value = "Failed";
                    cwText.ImageValue = Resources.icon_failed;
                }
                else if (IsSkipped)
                {
                    cwText.Value = "Skipped";
                    cwText.ImageValue = Resources.icon_manual;
                }
                else
                {
                    cwText.Value = "Partially Failed";
                    cwText.ImageValue = Resources.icon_failed;
                }

                DGV_Packages.Rows[dequeRowIndex].Cells[3] = cwText;
            }
            // Mono's grid does not repaint a row whose cell is replaced.
            DGV_Packages.InvalidateRow(dequeRowIndex);

            // Underlined blue text marks the status as a link. CellMouseEnter and CellContentClick
            // make it act as one only when column 4 holds a report path.
            if (!IsSkipped)
            {
                DGV_Packages.Rows[dequeRowIndex].Cells[3].Style.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Underline);
                DGV_Packages.Rows[dequeRowIndex].Cells[3].Style.ForeColor = Color.Blue;
            }

            // Once statuses are shown, a later drag-drop asks before reordering, because
            // reordering wipes them.
            _statusFilled = true;
        }

        /// <summary>
        /// Marks the row at dequeRowIndex as the package now running, with bold text, until
        /// GridPackageStatus overwrites the cell.
        /// </summary>
        private void InitializePackagesGrid()
        {
            DGV_Packages.Rows[dequeRowIndex].Selected = true;
            DGV_Packages.Rows[dequeRowIndex].Cells[3].Value = "In Progress";
            DGV_Packages.Rows[dequeRowIndex].Cells[3].Style.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
            DGV_Packages.Rows[dequeRowIndex].Cells[3].Style.ForeColor = Color.DarkKhaki;
        }

        /// <summary>
        /// Clears every result flag on the manager and the local skip flag, so GridPackageStatus
        /// judges each package from fresh values.
        /// </summary>
        private void IntializeStatus()
        {
            TestCaseManager.Instance.IsAborted = false;
            TestCaseManager.Instance.IsAllPass = false;
            TestCaseManager.Instance.IsAllFail = false;
            TestCaseManager.Instance.IsPartiallyFail = false;
            IsSkipped = false;
        }

        /// <summary>
        /// Called with false to lock the controls while packages run. Column 1, the per-package run
        /// checkbox, turns read-only and row dragging is turned off.
        /// </summary>
        private void EnableMultipleControls(bool Enable)
        {
            cbxManualTests.Enabled = Enable;
            CloseEditMode.Enabled = Enable;
            browsePackagesDirectorybtn.Enabled = Enable;
            browseResultsDirectorybtn.Enabled = Enable;
            DGV_Packages.Columns[1].ReadOnly = !Enable;
            DGV_Packages.AllowDrop = Enable;
        }

        /// <summary>
        /// A test counts as skipped if it is manual or not checked to run. Because &amp;&amp; binds
        /// tighter than ||, the package is skipped when no tests are to run, when every test counts
        /// as skipped and the manual-tests box is checked, or when there are no tests. Example: 4
        /// tests, 2 manual and 2 unchecked, with the box checked, gives skipped.
        /// </summary>
        private void CheckIfSkipped()
        {
            int skippedTests = 0;

            foreach (ITestCase tc in TestCaseManager.Instance.TestCases)
            {
                if (tc.Manual || !tc.RunTest)
                {
                    skippedTests++;
                }
            }

            if ( _numTestsToRun == 0 || (skippedTests == TestCaseManager.Instance.TestCases.Length && cbxManualTests.Checked  || TestCaseManager.Instance.TestCases.Length == 0))
            {
                IsSkipped = true;
            }
            else
            {
                IsSkipped = false;
            }
        }

        /// <summary>
        /// Switches the form from edit mode to the run-multiple tab, reloads the package order and
        /// refills the grid. The grid is cleared first, so any failure leaves it empty after the
        /// error box.
        /// </summary>
        private void runMultiplePackagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetRunMultiplePackagesOrder();

            DGV_Packages.Rows.Clear();
            DGV_Packages.Refresh();

            _runMultiple = true;
            _editMode = false;
            SplitterEditGrids.Panel1Collapsed = false;
            tabRunMultiple.Visible = true;
            editTabControl.Visible = false;
            CloseEditMode.BringToFront();

            #region Startup Packages Directory

            string DefaultPackagesDirectory = string.Empty, packagePath = string.Empty;
            try 
            {
                // Any-version and any-size are the defaults, used for simple entities, for the TXE
                // extension and when no SUT is selected.
                PlatformVersion version = PlatformVersion.AnyVersion;
                PlatformSize size = PlatformSize.AnySize;
                packagePath = Path.Combine(Application.StartupPath, "Packages");

                #region Platform version and size

                if (SelectedSUT != null && !IsTxeExtension)
                {
                    if (!(SelectedSUT is SimpleEntity))
                    {
                        MeEntity meSut = SelectedSUT as MeEntity;

                        if (meSut != null)
                        {
                            version = meSut.SystemBlock.PlatformData.Platform;
                            size = meSut.MeBlock.MEPlatformSize;
                        }
                    }
                }

                // The folder depends on the SUT and its platform data; results default to a Result
                // subfolder inside it.
                DefaultPackagesDirectory = PackagesManager.Instance.GetSelectSUTPackagesFolderPath(packagePath, SelectedSUT, version, size);
                txtPackagesDirectoryPath.Text = DefaultPackagesDirectory;
                txtPackagesResultsPath.Text = Path.Combine(DefaultPackagesDirectory, "Result");

                openPackageDirectoryDialog.SelectedPath = DefaultPackagesDirectory;
                // Lists only the top level of the folder. A missing folder throws, and the catch
                // below shows the message and returns.
                string[] packages = Directory.GetFiles(DefaultPackagesDirectory);
                DGV_Packages.Rows.Clear();              
                FillPackagesGrid(packages);                
    
                #endregion
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            #endregion
        }

        private void GetRunMultiplePackagesOrder()
        {
            // The order file depends on the extension in use. It is read again each time the grid
            // is filled, so edits to the XML take effect on the next fill.
            if (IsMeExtension)
            {
                _runMultiplePackages = XmlUtils.Deserialize<RunMultiplePackages>(AppConfig.RunMultipleMEXMLFile, null);
            }
            else
            {
                _runMultiplePackages = XmlUtils.Deserialize<RunMultiplePackages>(AppConfig.RunMultipleTXEXMLFile, null);
            }
        }

        /// <summary>
        /// Keeps RunTest only for tests that were checked and are automated. Manual tests and
        /// unchecked tests are both unchecked in the grid and in the model. If the package had no
        /// pending changes before, the flag is reset afterwards, so this pass does not mark it as
        /// changed.
        /// </summary>
        private void SelectAllMultipleAutomatedTests()
        {
            bool oldPackageHasChanges = packageHasChanges;

            foreach (DataGridViewRow row in DGV_TestCases.Rows)
            {
                Guid uuid = (Guid)row.Tag;
                if (TestCaseManager.Instance.GetTestCase(uuid).RunTest == true)
                {
                    if (!TestCaseManager.Instance.GetTestCase(uuid).Manual)
                    {
                        row.Cells[TcColumns.TestCaseRun.ToString()].Value = true;
                        TestCaseManager.Instance.GetTestCase(uuid).RunTest = true;
                    }
                    else
                    {
                        row.Cells[TcColumns.TestCaseRun.ToString()].Value = false;
                        TestCaseManager.Instance.GetTestCase(uuid).RunTest = false;
                    }
                }
                else
                {
                    row.Cells[TcColumns.TestCaseRun.ToString()].Value = false;
                    TestCaseManager.Instance.GetTestCase(uuid).RunTest = false;
                }
            }
            
            if (!oldPackageHasChanges)
            {
                packageHasChanges = false;
            }
            DGV_TestCases.RefreshEdit();
        }

        /// <summary>
        /// Swaps each status cell back to a plain text cell and clears the report path in column 4.
        /// This undoes GridPackageStatus's icon and link, so no row stays clickable.
        /// </summary>
        private void RefreshGrid()
        {
            foreach (DataGridViewRow row in DGV_Packages.Rows)
            {
                row.Cells[3] = new DataGridViewTextBoxCell();
                row.Cells[3].Value = "Not Running";
                row.Cells[4].Value = null;
            }
        }

        /// <summary>
        /// Keeps only files whose extension contains "xml" and that pass IsValidPackage. Each is
        /// sorted by its Order in the XML, matched on the file name without extension; unlisted
        /// files get 50, 51 and so on in directory order. Example: A has order 2, B is unlisted, C
        /// has order 1 and D is unlisted, giving C, A, B (50), D (51). Listed orders of 50 or more
        /// mix with the unlisted ones. A file that throws is logged and left out.
        /// </summary>
        private void FillPackagesGrid(string[] directoryFiles)
        {
            int rowIndex = 0;
            int randomOrder = 50;

            List<Tuple<string, int>> temporaryPackageList = new List<Tuple<string,int>>();

            foreach (string file in directoryFiles)
            {
                string fileName = Path.GetFileName(file);
                if (Path.GetExtension(file).Contains("xml"))
                {
                    try
                    {
                        if (TestCaseManager.IsValidPackage(file))
                        {
                            // Equals is case-sensitive, so a name that differs only in letter case
                            // is treated as unlisted.
                            RunMultiplePackage runMultiplePackage = _runMultiplePackages.FirstOrDefault(x => x.Name.Equals(Path.GetFileNameWithoutExtension(file)));
                            if (runMultiplePackage != null)//file should be sorted according to runMultiplePackages
                            {
                                temporaryPackageList.Add(new Tuple<string, int>(fileName, runMultiplePackage.Order));
                            }
                            else //file doesn't exist in runMultiplePackages, it will be sorted randomly
                            {
                                temporaryPackageList.Add(new Tuple<string, int>(fileName, randomOrder));
                                randomOrder++;//mark that to not override the same order
                            }
                        }
                    }
                    catch (Exception DataGridPackageEx)
                    {
                        _logger.Error(DataGridPackageEx.ToString());
                    }
                }
            }

            foreach (Tuple<string, int> packageList in temporaryPackageList.OrderBy(x => x.Item2))
            {                
                // Rows are numbered from 1 in display order, and every package starts checked to
                // run.
                DGV_Packages.Rows.Add(++rowIndex, true, packageList.Item1);
            }

            // Every status starts as Not Running; RefreshGrid writes the same text without the
            // leading spaces.
            foreach (DataGridViewRow row in DGV_Packages.Rows)
            {
                row.Cells[3].Value = "  Not Running";
            }

            if (DGV_Packages.RowCount > 0)
            {
                // Running is only possible when at least one valid package was listed.
                btnRun.Enabled = true;
                toolStripMenuItemRunPackage.Enabled = true;
            }
            else
            {
                btnRun.Enabled = false;
                toolStripMenuItemRunPackage.Enabled = false;
            }
        }

        private void browsePackagesDirectorybtn_Click(object sender, EventArgs e)
        {
            // Reloads the order file first so FillPackagesGrid sorts by its current contents.
            GetRunMultiplePackagesOrder();
            openPackageDirectoryDialog.SelectedPath = txtPackagesDirectoryPath.Text;

            if (openPackageDirectoryDialog.ShowDialog(this) == DialogResult.OK)
            {
                string DirectoryPath = openPackageDirectoryDialog.SelectedPath;
                txtPackagesDirectoryPath.Text = DirectoryPath;
                txtPackagesResultsPath.Text = Path.Combine(DirectoryPath, "Result");
                string[] DirectoryPackagesArray = Directory.GetFiles(DirectoryPath);
                DGV_Packages.Rows.Clear();
                FillPackagesGrid(DirectoryPackagesArray);
                // A freshly listed folder has no run results, so dragging rows no longer needs a
                // warning.
                _statusFilled = false;
            }
        }

        private void browseResultsDirectorybtn_Click(object sender, EventArgs e)
        {
            savePackagesResultDialog.SelectedPath = txtPackagesResultsPath.Text;

            if (savePackagesResultDialog.ShowDialog(this) == DialogResult.OK)
            {
                string ResultsDirectoryPath = savePackagesResultDialog.SelectedPath;
                txtPackagesResultsPath.Text = ResultsDirectoryPath;
            }
        }

        private void DGV_Packages_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Package rows can't be opened while a run is in progress.
            if (_runningState == Status.Running)
            {
                return;
            }

            if (e.RowIndex >= 0 && DGV_Packages.Columns[2].Index == e.ColumnIndex)
            {
                string PackagesDirectory = txtPackagesDirectoryPath.Text;

                // The package is opened only after SavePackageCheck, when the name in column 2 is
                // clicked; its path is the folder text and the file name joined by a backslash.
                SavePackageCheck();

                string packagePath = String.Format(@"{0}\{1}", PackagesDirectory, DGV_Packages.Rows[e.RowIndex].Cells[2].Value);

                LoadProjectAndUpdateGui(packagePath);
            }
        }

        private void DGV_Packages_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            DataGridView RunMultipleGrid = (sender as DataGridView);

            if (RunMultipleGrid != null)
            {
                // The hand cursor shows only over the status column of rows that have a report
                // path, which matches what CellContentClick will open.
                if (DGV_Packages.Columns[3].Index == e.ColumnIndex && DGV_Packages.Rows[e.RowIndex].Cells[4].Value != null)
                {
                    RunMultipleGrid.Cursor = Cursors.Hand;
                }
                else
                {
                    RunMultipleGrid.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Opens the report whose path GridPackageStatus's run stored in column 4. Rows without a
        /// path do nothing, even though the status text is there.
        /// </summary>
        private void DGV_Packages_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            if (DGV_Packages.Columns[3].Index == e.ColumnIndex && DGV_Packages.Rows[e.RowIndex].Cells[4].Value != null)
            {
                Report.ReportHelper reportHelper = new Report.ReportHelper();
                string viewReportPath = DGV_Packages.Rows[e.RowIndex].Cells[4].Value.ToString();
                reportHelper.ViewPackageReport(viewReportPath); 
            }
        }
       
        /// <summary>
        /// If results are shown, the user is warned; Cancel keeps _statusFilled true and nothing
        /// moves. Otherwise the first selected row is moved to the row under the drop point.
        /// Example: the row at index 3 dropped on index 0 is removed at 3 and inserted at 0, then
        /// all rows are renumbered. RefreshGrid then resets every status, even when no move took
        /// place.
        /// </summary>
        private void DGV_Packages_DragDrop(object sender, DragEventArgs e)
        {
            if (_statusFilled)
            {
                DialogResult DragResultMove = MessageManager.ShowWarningMessage("You are attempting to re-order packages (via drag/drop) that will automatically reset the packages status to the initial status (Not Running).", "Message", MessageBoxButtons.OKCancel);

                if (DragResultMove == DialogResult.OK)
                {
                    _statusFilled = false;
                }
            }

            if (!_statusFilled)
            {
                if (DGV_Packages.SelectedRows.Count > 0)
                {
                    int currentRowIndex;
                    // Drop coordinates come in screen space and must be turned into grid client
                    // space before HitTest.
                    Point clientPoint = DGV_Packages.PointToClient(new Point(e.X, e.Y));

                    currentRowIndex = DGV_Packages.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
                    rowIndexFromMouseDown = DGV_Packages.SelectedRows[0].Index;
                    rw = DGV_Packages.SelectedRows[0];

                    // A drop outside any row gives -1 and leaves the grid unchanged.
                    if (currentRowIndex != -1)
                    {
                        if (e.Effect == DragDropEffects.Move)
                        {
                            DGV_Packages.Rows.RemoveAt(rowIndexFromMouseDown);
                            DGV_Packages.Rows.Insert(currentRowIndex, rw);
                            ReOrderPackagesIDs();
                        }

                        RefreshGrid();
                    }
                }
            }
        }

        /// <summary>
        /// The effect is set only when the allowed effects are exactly Copy or exactly Move.
        /// CellMouseMove starts drags with Move alone, so Move is the case used here.
        /// </summary>
        private void DGV_Packages_DragEnter(object sender, DragEventArgs e)
        {
            if (e.AllowedEffect == DragDropEffects.Copy)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.AllowedEffect == DragDropEffects.Move)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// A drag starts only with one row selected, the left button held, the pointer outside the
        /// drag box, and the pointer over another row. Releasing the button clears the box so a
        /// later move can't start a stale drag.
        /// </summary>
        private void DGV_Packages_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (DGV_Packages.SelectedRows.Count == 1)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (_dragBoxFromMouseDown != Rectangle.Empty && !_dragBoxFromMouseDown.Contains(e.X, e.Y))
                    {
                        int currentRowIndex = DGV_Packages.SelectedRows[0].Index;

                        if (e.RowIndex >= 0 && e.RowIndex != currentRowIndex)
                        {
                            // The row index passed as drag data is not read back; DragDrop moves
                            // SelectedRows[0] instead.
                            DGV_Packages.DoDragDrop(currentRowIndex, DragDropEffects.Move);
                        }
                    }
                }
                else
                {
                    _dragBoxFromMouseDown = Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// Builds a box of the system drag size centred on the press point. Example: a 4x4 drag
        /// size and a press at (100,50) give a box at (98,48). Movement inside it is not yet a
        /// drag, and a press outside any row clears it.
        /// </summary>
        private void DGV_Packages_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (DGV_Packages.HitTest(e.X, e.Y).RowIndex >= 0)
                {
                    Size dragSize = SystemInformation.DragSize;
                    _dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                }
                else
                {
                    _dragBoxFromMouseDown = Rectangle.Empty;
                }
            }
        }

        private void DGV_Packages_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            _dragBoxFromMouseDown = Rectangle.Empty;
            // Committing on mouse up writes a toggled checkbox into the cell at once rather than
            // when the cell loses focus.
            DGV_Packages.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void DGV_Packages_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Resets the form's cursor; the grid's own cursor is set in CellMouseEnter.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds every row from its run checkbox and name and numbers the rows from 1 again.
        /// Status and report columns are not copied, which is why DragDrop calls RefreshGrid after
        /// this. bool.Parse needs column 1 to hold True or False, or it throws.
        /// </summary>
        private void ReOrderPackagesIDs()
        {
            List<Tuple<bool, string>> currentDataGridList = new List<Tuple<bool, string>>();

            foreach (DataGridViewRow row in DGV_Packages.Rows)
            {
                bool isSelected = bool.Parse(row.Cells[1].Value.ToString());
                string pacakageName = row.Cells[2].Value.ToString();
                Tuple<bool, string> packageTuple = Tuple.Create(isSelected, pacakageName);
                currentDataGridList.Add(packageTuple);
            }

            DGV_Packages.Rows.Clear();

            int rowIndex = 0;

            foreach (Tuple<bool, string> package in currentDataGridList)
            {
                DGV_Packages.Rows.Add(++rowIndex, package.Item1, package.Item2);
            }
        }

        private void toolStripMenuItemSelectAllPackages_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in DGV_Packages.Rows)
            {
                row.Cells[1].Value = true;
            }
        }

        private void toolStripMenuItemUnselectAllPackages_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in DGV_Packages.Rows)
            {
                row.Cells[1].Value = false;
            }
        }

        private void FillTestsGrid()
        {
            pictureBoxProcessing_Test.Visible = false;

            // The flag is false while rows are rebuilt and true once every test has its row.
            bDGV_TestCases_Filled = false;

            DGV_TestCases.Rows.Clear();
            
            foreach (ITestCase tc in TestCaseManager.Instance.TestCases)
            {
                string resultString = tc.CurrentStatus.ToString();
                // Finished (the test case's Fail, its result in IsPass) is shown as Pass or Fail, and
                // a running test shows its loop progress, such as "(2/5)" on the second of five loops.
                if (tc.CurrentStatus == Status.Fail)
                    resultString = (tc.IsPass) ? Status.Pass.ToString() : Status.Fail.ToString();

                // A running test shows its loop progress instead of a status name.
                if (tc.CurrentStatus == Status.Running)
                    resultString = String.Format("({0}/{1})", tc.LoopIteration, tc.LoopCounter);

                int id = DGV_TestCases.Rows.Add(tc.ID.ToString(),
                                         tc.RunTest,
                                         tc.Name,
                                         tc.Description,
                                         tc.LoopCounter,
                                         tc.FailureBehavior.ToString(),
                                         resultString,
                                         tc.SubTestName);

                // Set the uuid of the row, so we can filter the test blocks later
                DGV_TestCases.Rows[id].Tag = tc.Uuid;
            }
            
            bDGV_TestCases_Filled = true;         
        }
     
        /// <summary>
        /// Draws steps only for the test whose Guid is in the first selected row's Tag; an empty
        /// Guid or a different test returns without changes. A completed step shows Pass or Fail
        /// from IsPass. A step's error is shown in a box and that step is left out while the rest
        /// are drawn.
        /// </summary>
        private void FillTestBlocksGrid(Guid uuid)
        {
            if (uuid == Guid.Empty)
            {
                return; //No test case selected
            }

            pictureBoxProcessing_step.Visible = false;

            if (DGV_TestCases.SelectedRows.Count == 0 || uuid != (Guid)DGV_TestCases.SelectedRows[0].Tag)
            {
                return;
            }

            //Get the test blocks of the selected test case
            ILogicTestBlock[] stepCollection = TestCaseManager.Instance.GetTestCase(uuid).TestBlocks;

            if (DGV_TestBlocks.Rows.Count > 0)
            {
                DGV_TestBlocks.Rows.Clear();
            }
            
            // Records which test owns the rows now shown.
            DGV_TestBlocks.Tag = uuid;
            
            foreach (ILogicTestBlock test in stepCollection)
            {
                string resultString = test.CurrentStatus.ToString();

                if (test.CurrentStatus == Status.COMPLETED)
                    resultString = (test.IsPass) ? Status.Pass.ToString() : Status.Fail.ToString();
                
                if (test.CurrentStatus == Status.Running)
                    resultString = Status.Running.ToString();

                try 
                {
                    bool isTestRun = test.RunTest;

                    // A step is shown as not running when its parent test is unchecked, whatever
                    // its own RunTest says.
                    if (DGV_TestCases.SelectedRows.Count > 0)
                    if (!(bool)DGV_TestCases.Rows[DGV_TestCases.SelectedRows[0].Index].Cells["TestCaseRun"].Value)
                    {
                        isTestRun = false;
                    }
                
                    int index;

                    // Counts how many of the step's parameter names appear in
                    // GeneralParameters.Instance. Any name not there adds the information icon.
                    // Example: a step needing A, B and C with A and B known gives 2 ≠ 3, so the
                    // icon is shown.
                    var requiredGlobalParameters = GetGlobalAndGeneralParameters(test);

                    var requiredParameters = GeneralParameters.Instance;

                    var numberOfRequiredParameters = 0;
                    foreach (var requiredOptionalParameter in requiredParameters)
                    {
                        if (requiredGlobalParameters.ContainsKey(requiredOptionalParameter.Name))
                            numberOfRequiredParameters++;
                    }

                    if (requiredGlobalParameters.Count != numberOfRequiredParameters)
                    {
                        index = DGV_TestBlocks.Rows.Add(test.ID.ToString(),
                                        isTestRun,
                                        test.Name,
                                        test.Description,
                                        Resources.information,
                                        test.FailureBehavior.ToString(),
                                        resultString,
                                        test.SubTestName);
                    }
                    else
                    {
                        index = DGV_TestBlocks.Rows.Add(test.ID.ToString(),
                                        isTestRun,
                                        test.Name,
                                        test.Description,
                                        Resources.Empty2,
                                        test.FailureBehavior.ToString(),
                                        resultString,
                                        test.SubTestName);
                    }
                
                    DGV_TestBlocks.Rows[index].Tag = test.Uuid;

                    // The title is updated once per drawn step, and below once more when the test
                    // has no steps, so an empty test still gets its title.
                    UpdateTestInfoTitle(uuid);
                }
                catch(Exception ex)
                {
                    ProgramMessage.ShowErrorMessage(ex.Message, "Error");
                }
            }

            if (stepCollection.Length == 0)
            {
                UpdateTestInfoTitle(uuid);
            }

            // An unchecked parent test blocks user edits. When the test is checked and a run state
            // other than NotRun is set, every column turns read-only, and this method never makes
            // them writable again.
            if (DGV_TestCases.SelectedRows.Count > 0 && !(bool)DGV_TestCases.Rows[DGV_TestCases.SelectedRows[0].Index].Cells["TestCaseRun"].Value)
            {
                DGV_TestBlocks.EditMode = DataGridViewEditMode.EditProgrammatically;
            }
            else
            {
                DGV_TestBlocks.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                if (_runningState != Status.NotRun)
                {
                    foreach (DataGridViewColumn column in DGV_TestBlocks.Columns)
                    {
                        column.ReadOnly = true;
                    }
                }
            }
            
            ScrolltoLastPosition();
        }
      }
}
