using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

using Intel.PeTS.TDK;
using TestCasesLib;
using Utils;
using Utils.GlobalParameter;
#region Power 
using lanmeNia;
#endregion
namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        #region Data Grid Views
        private void DGV_TestBlocks_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void DGV_TestBlocks_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex > -1)
                {
                    if (_runningState == Status.NotRunning)
                    {
                        if (DGV_TestCases.SelectedRows.Count > 0)
                        {
                            Guid testUuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                            ITestCase currentTest = TestCaseManager.Instance.GetTestCase(testUuid);
                            Status rowStatus = currentTest.GetTestBlock((Guid)DGV_TestBlocks.Rows[e.RowIndex].Tag).CurrentStatus;
                            if (rowStatus == Status.ERROR || rowStatus == Status.Fail || rowStatus == Status.Pass)
                            {
                                toolStripMenuItemReport.Enabled = true;
                            }
                            else
                            {
                                toolStripMenuItemReport.Enabled = false;
                            }

                            deelectAllToolStripMenuItem.Enabled = currentTest.RunTest;
                            toolStripMenuItemSelect.Enabled = currentTest.RunTest;

                            contextMenuStripSteps.Show(MousePosition);
                            _contextMenuStepsRowIndex = e.RowIndex;

                            if (!DGV_TestBlocks.Rows[_contextMenuStepsRowIndex].Selected)
                            {
                                DGV_TestBlocks.ClearSelection();
                                DGV_TestBlocks.Rows[_contextMenuStepsRowIndex].Selected = true;
                            }

                            bool anyRowSelected = false;
                            bool anyRowUnselected = false;
                            bool anyRowSelctedCanSelectSubTest = false;
                            bool anyRowUnselctedCanSelectSubTest = false;
                            int subTestIndex = 0;

                            foreach (DataGridViewRow row in DGV_TestBlocks.SelectedRows)
                            {
                                bool currentTestRowSelected = false, currentTestRowUnSelected = false;
                                int currentSelectedSubTestNonNullIndex = row.Index;

                                if (!(anyRowSelctedCanSelectSubTest && anyRowUnselctedCanSelectSubTest))
                                {
                                    SubTestRelatedStepsSelected(currentSelectedSubTestNonNullIndex, out subTestIndex, ref currentTestRowSelected, ref currentTestRowUnSelected);
                                    anyRowSelctedCanSelectSubTest |= currentTestRowSelected;
                                    anyRowUnselctedCanSelectSubTest |= currentTestRowUnSelected;
                                }

                                // check whether current row has at least one step which is selected and at least one step
                                // which is no selcted
                                if ((bool)row.Cells[TBColumns.TestBlockRun.ToString()].Value)
                                {
                                    anyRowSelected = true;
                                }
                                else
                                {
                                    anyRowUnselected = true;
                                }

                                // if atleast one row has at least one step which is selected, and at least one row
                                // has atleast one step which is not selected then the select, unselect option
                                // would be displayed
                                if (anyRowSelected && anyRowUnselected)
                                {
                                    break;
                                }
                            }

                            toolStripSelectStep.Text = DGV_TestBlocks.SelectedRows.Count > 1 ? "Select Test Steps" : "Select Test Step";
                            toolStripSelectStep.Enabled = currentTest.RunTest;

                            toolStripUnselectStep.Text = DGV_TestBlocks.SelectedRows.Count > 1 ? "Unselect Test Steps" : "Unselect Test Step";
                            toolStripUnselectStep.Enabled = currentTest.RunTest;

                            toolStripSelectStepAllBellow.Enabled = DGV_TestBlocks.SelectedRows[0].Index < DGV_TestBlocks.Rows.Count - 1 && currentTest.RunTest;
                            toolStripSelectStepAllAbove.Enabled = DGV_TestBlocks.SelectedRows[0].Index != 0 && currentTest.RunTest;

                            toolStripSelectStepAllBellow.Text = DGV_TestBlocks.SelectedRows.Count == 1 ? "Select This Test Step And All Steps Below" : "Select This Test Step And All Steps Below";

                            toolStripSelectStepAllAbove.Text = DGV_TestBlocks.SelectedRows.Count == 1 ? "Select This Test Step And All Steps Above" : "Select This Test Step And All Steps Above";

                            toolStripSelectStep.Visible = anyRowUnselected;
                            toolStripUnselectStep.Visible = anyRowSelected;

                            contextMenuStripSteps.Show(MousePosition);

                            toolStripSelectSubTest.Visible = false;
                            toolStripUnselectSubTest.Visible = false;
                            toolStripSelectAllAutomatedSubTests.Enabled = false;

                            if (DGV_TestBlocks.SelectedRows.Count == 1)
                            {
                                ITestCase testcase = TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.SelectedRows[0].Tag);

                                if (testcase != null)
                                {
                                    string stepDescription = GetStepDescripton(testcase.GetTestBlock((Guid)DGV_TestBlocks.Rows[e.RowIndex].Tag).Fullname);

                                    deleteStepToolStripMenuItem.Enabled = true;
                                    // to activate/deactivate displayStepInformationToolStripMenuItem on UI.
                                    displayStepInformationToolStripMenuItem.Enabled = true;
                                    // set enable value of diplaySetupStepDiscriptoinToolStripMenuItem
                                    diplaySetupStepDiscriptoinToolStripMenuItem.Enabled = false;
                                    if (!string.IsNullOrEmpty(stepDescription))
                                    { diplaySetupStepDiscriptoinToolStripMenuItem.Enabled = true;}
                                    // To check if the test step has custom properties, then the menu item should be enabled else disabled
                                    var tb = testcase.GetTestBlock((Guid)DGV_TestBlocks.Rows[e.RowIndex].Tag);
                                    if (TestSetPluginsInterface.TestSetPluginsManager.Me.GetTBPropertyInfo(tb).Count == 0)
                                    {
                                        displayStepInformationToolStripMenuItem.Enabled = false;
                                    }
                                }
                            }
                            else
                            {
                                deleteStepToolStripMenuItem.Enabled = false;
                                displayStepInformationToolStripMenuItem.Enabled = false;
                                diplaySetupStepDiscriptoinToolStripMenuItem.Enabled = false;
                            }
                            if (DGV_TestCases.SelectedRows.Count > 0)
                            {
                                ITestCase selectedTest = TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.SelectedRows[0].Tag);
                                if (selectedTest != null)
                                {
                                    var subTestList = GetAllSubTests(selectedTest) as IList<TestCasesLib.Subtest>;
                                    if (subTestList != null && subTestList.Any())
                                    {
                                        toolStripSelectSubTest.Visible = anyRowUnselctedCanSelectSubTest;
                                        toolStripUnselectSubTest.Visible = anyRowSelctedCanSelectSubTest;

                                        if (GetAllFullyAutomatedIndecies(selectedTest, subTestList).Any())
                                        {
                                            toolStripSelectAllAutomatedSubTests.Enabled = toolStripSelectSubTest.Visible || toolStripUnselectSubTest.Visible;
                                        }
                                    }
                                }
                            }

                            toolStripSelectSubTest.Text = DGV_TestBlocks.SelectedRows.Count > 1 ? "Select Sub Tests" : "Select Sub Test";
                            toolStripUnselectSubTest.Text = DGV_TestBlocks.SelectedRows.Count > 1 ? "Unselect Sub Tests" : "Unselect Sub Test";

                            contextMenuStripSteps.Show(MousePosition);
                        }
                    }
                }
                else if (e.RowIndex == -1 && btnRun.Enabled)
                {
                    if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockRun.ToString()].Index)
                    {
                        contextMenuStripSelection.Show(MousePosition);
                        _currentContextMenuSelection = contextMenuSelection.TestBlockRun;
                    }
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockStatus.ToString()].Index)
                    {
                        if (DGV_TestCases.SelectedRows.Count > 0 &&
                            btnReport.Enabled &&
                            btnRun.Enabled)
                        {
                            if (DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() != Status.Paused.ToString())
                            {
                                string testName = DGV_TestCases.SelectedRows[0].Cells[TcColumns.TestCaseName.ToString()].Value.ToString();
                                string stepName = DGV_TestBlocks.Rows[e.RowIndex].Cells[TBColumns.TestBlockName.ToString()].Value.ToString();
                                int rowIndex = e.RowIndex + 1;
                                ITestCase currentTest = TestCaseManager.Instance.TestCases.SingleOrDefault(s => s.Name.Equals(testName));
                                #region handling test case iteration name
                                if (currentTest.LoopCounter > 1)
                                {
                                    testName = string.Format("{0}_Iteration{1}", testName, currentTest.LoopIteration);
                                }
                                #endregion
                                //The following two lines are used to replace the step name to the Alias Name
                                List<ILogicTestBlock> currentSteps = currentTest.TestBlocks.Where(s => s.Name.Equals(stepName)).ToList();
                                if (currentSteps.Any())
                                {
                                    stepName = currentSteps[0].Fullname;
                                }

                                testName = Utils.SpecialUriEncoder.EncodeUriUnescapedCharacters(Uri.EscapeDataString(testName));
                                ViewReport(true, testName, stepName, rowIndex);

                            }
                        }
                    }
                }
            }
        }

        private void ToolStripMenuItemSelect_Click(object sender, EventArgs e)
        {
            SelectAllTestBlocks();
        }

        private void DGV_TestBlocks_MouseDown(object sender, MouseEventArgs e)
        {
            if (_editMode)
            {
                if (e.Button == MouseButtons.Left)
                {
                    var hitTest = DGV_TestBlocks.HitTest(e.X, e.Y);
                    if (hitTest.RowIndex >= 0)
                    {
                        Size dragSize = SystemInformation.DragSize;
                        _dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                                       e.Y - (dragSize.Height / 2)),
                                                            dragSize);
                    }
                    else
                    {
                        _dragBoxFromMouseDown = Rectangle.Empty;
                    }
                }
            }
        }

        private void DGV_TestBlocks_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_editMode)
                    return;
                if (DGV_TestCases.SelectedRows.Count == 0)
                {
                    stepsProperties.ClearAndDisable();
                    return;
                }

                Guid testUuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                if (DGV_TestBlocks.SelectedRows.Count == 0)
                    return;
                if (DGV_TestBlocks.RowCount == 0)
                {
                    return;
                }

                ITestCase ITC = TestCaseManager.Instance.GetTestCase(testUuid);
                var selectedTB = ITC.GetTestBlock(DGV_TestBlocks.Rows[DGV_TestBlocks.SelectedRows[0].Index].Index);

                IEnumerable<ILogicTestBlock> blocks = ITC.TestBlocks.Where(r => r.ID < selectedTB.ID);
                List<EditModetTBParameter> tbNameAndParameter = new List<EditModetTBParameter>();
                foreach (var item in blocks)
                {
                    foreach (var editableParameter in item.GetEditableParameters())
                    {
                        EditModetTBParameter editTbParameter = new EditModetTBParameter();
                        editTbParameter.ParameterName = editableParameter.Key;
                        editTbParameter.TestBlockName = item.Name;
                        editTbParameter.TestBlockIndex = item.ID;
                        tbNameAndParameter.Add(editTbParameter);
                    }
                }
                stepsProperties.LoadProperties(ref selectedTB, UpdateDgv_BlocksRow, tbNameAndParameter);
            }
            catch (Exception ex)
            {
                _debugLog.Error("Exception occured in TestBlocks SelectionChanged.", ex);
            }
        }

        internal void UpdateDgv_BlocksRow(ILogicTestBlock tb)
        {
            if (DGV_TestBlocks.SelectedRows.Count == 0)
                return;
            try
            {
                var index = DGV_TestBlocks.SelectedRows[0].Index;
                DGV_TestBlocks.Rows[index].Cells[(int)DgvBlocksColumns.Description].Value = tb.Description;
                DGV_TestBlocks.Rows[index].Cells[(int)DgvBlocksColumns.FailureBahavior].Value = tb.FailureBehavior.ToString();
                DGV_TestBlocks.Rows[index].Cells[(int)DgvBlocksColumns.Delay].Value = HasDelayInTb(tb) ? ComplianceTool.Properties.Resources.information : new Bitmap(1, 1);
                DGV_TestBlocks.Rows[index].Cells[(int)DgvBlocksColumns.SubTestName].Value = tb.SubTestName;
                DGV_TestBlocks.Rows[index].Cells[(int)DgvBlocksColumns.Status].Value = Status.Paused;
                DGV_TestBlocks.InvalidateRow(index);
            }
            catch (Exception ex)
            {
                ProgramMessage.ShowErrorMessage("Error while updating Test Steps grid after StepProperties update.\nMessage:" + ex.Message, "Error");
            }
        }

        private bool HasDelayInTb(ILogicTestBlock tb)
        {
            if (GetGlobalAndGeneralParameters(tb).Count == 0)
                return false;
            else
                return true;
        }

        private Dictionary<string, GlobalParameterManager.GlobalParameterData> GetGlobalAndGeneralParameters(ILogicTestBlock tb)
        {
            Dictionary<string, GlobalParameterManager.GlobalParameterData> globalParameters
                                     = new Dictionary<string, GlobalParameterManager.GlobalParameterData>();
            Dictionary<string, GlobalParameterManager.GlobalParameterData> tbGlobalParameters
                                     = new Dictionary<string, GlobalParameterManager.GlobalParameterData>();

            //Get All Global Parameters
            foreach (string key in GlobalParameterManager.Instance.Names)
            {
                string gName = key;
                string gValue = string.Empty;
                if (LoadDefaultParameters.Instance.OriginalValues.ContainsKey(gName))
                    gValue = LoadDefaultParameters.Instance.OriginalValues[gName];
                else
                    gValue = GlobalParameterManager.Instance[key];
                string gDes = GlobalParameterManager.Instance.GetDescriptionByName(key);
                Utils.GlobalParameter.ParameterValueTypes gType = GlobalParameterManager.Instance.getTypeByName(key);

                globalParameters.Add(gName, new GlobalParameterManager.GlobalParameterData()
                {
                    Value = gValue,
                    Description = gDes,
                    Type = gType
                });
            }

            foreach (var param in tb.GetParameters())
            {
                string parName = RemoveCharsFromString(param.Value.Value).ToUpper();

                if (globalParameters.ContainsKey(parName))
                {
                    tbGlobalParameters.Add(parName.ToUpper(),
                                            new GlobalParameterManager.GlobalParameterData()
                                            {
                                                Value = globalParameters[parName].Value,
                                                Description = GlobalParameterManager.Instance.GetDescriptionByName(parName),
                                                Type = GlobalParameterManager.Instance.getTypeByName(parName)
                                            });
                }
            }

            //Get All General Parameters
            if (IsMeExtension || (IsTxeExtension && IsAndroidOSType))
            {
                foreach (var param in GeneralParameters.Instance.Sections(tb.Name))
                {
                    string generalValue = string.Empty;
                    var generalName = param.Name;

                    if (IsAndroidOSType && param.AndroidValue != "0")
                    {
                        generalParameterValueType = GeneralParameterValueTypes.AndroidValue;
                        generalValue = param.AndroidValue;

                    }

                    if (IsMeExtension)
                    {
                        if (SelectedSUT.SystemBlock.PlatformData.Platform != APSCommon.General.PlatformVersion.vPro7 &&
                             SelectedSUT.SystemBlock.PlatformData.PlatformType == PowerDataStructure.PlatformType.Mobile)
                        {
                            ConfigMe.DataStructure.Entiteis.MeEntity me = SelectedSUT as ConfigMe.DataStructure.Entiteis.MeEntity;

                            if (me != null)
                            {
                                string version = me.MeBlock.MeInfo.FirmwareVersion;

                                if (String.IsNullOrEmpty(version))
                                {
                                    generalParameterValueType = GeneralParameterValueTypes.Grantlyvalue;
                                    generalValue = param.GrantlyValue;
                                }

                                else
                                {
                                    // Support Range of platform versions
                                    if (version.StartsWith("9.0.50.") || version.StartsWith("9.1.") || version.Equals("N/A"))
                                    {
                                        generalParameterValueType = GeneralParameterValueTypes.Grantlyvalue;
                                        generalValue = param.GrantlyValue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            generalParameterValueType = GeneralParameterValueTypes.GeneralValue;
                            generalValue = param.Value;
                        }
                    }



                    var generalDes = param.Description;
                    var generalType = param.Unit;


                    tbGlobalParameters.Add(generalName,
                                            new GlobalParameterManager.GlobalParameterData()
                                            {
                                                Value = generalValue,
                                                Description = generalDes,
                                                Type = Enum.TryParse(generalType, out ParameterValueTypes unitType) ? unitType : ParameterValueTypes.String
                                            });

                }
            }

            return tbGlobalParameters;
        }

        private string RemoveCharsFromString(string str)
        {
            List<string> charsToRemove = new List<string>(new string[] { "$", "(", ")" });

            foreach (string c in charsToRemove)
                str = str.Replace(c, string.Empty);
            return str;
        }

        private bool CanConvertToInt(string str)
        {
            int val;

            if (int.TryParse(str, out val))
                return true;
            else
                return false;
        }

        #endregion

        #region Context Menu Strip

        private void toolStripShowCompliancyGuide_Click(object sender, EventArgs e)
        {
            DisplayCompliancyGuide(DGV_TestCases.Rows[_contextMenuTCRowIndex].Cells[TcColumns.TestCaseName.ToString()].Value.ToString());
        }

        private void toolStripSelectSubTest_Click(object sender, EventArgs e)
        {
            SubTestSelection(true);
        }
        private void toolStripUnselectSubTest_Click(object sender, EventArgs e)
        {
            SubTestSelection(false);
        }
        private void toolStripMenuItemProperties_Click(object sender, EventArgs e)
        {
            try
            {
                editTabControl.SelectedTab = tabProperties;
            }
            catch
            {
                ProgramMessage.ShowErrorMessage("Unable to open step properties", "Error");
            }
        }
        #endregion

      #region Tool Strip Menu
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _runMultiple = false;
            if (!_editMode)
            {
                _editMode = true;
                ShowEditModeItems(_editMode);
            }
            string packageName;
            CreateNewPackage(out packageName);
        }
        #endregion

        #region Multiple Tests Menu

        private void btnNewTest_Click(object sender, EventArgs e)
        {
            CreateNewTest();
        }

        private void btnNewPackage_Click(object sender, EventArgs e)
        {
            string packageFullPath;
            CreateNewPackage(out packageFullPath);
        }

         #endregion

        #region Data Grid Views
        private void DGV_TestCases_MouseClick(object sender, MouseEventArgs e)
        {
            if (string.IsNullOrEmpty(GlobalParameterManager.Instance[COMPLIANCY_GLOBAL_NAME]))
                toolStripShowCompliancyGuide.Enabled = false;
            else
                toolStripShowCompliancyGuide.Enabled = true;

            if (_editMode && _runningState == Status.NotRunning)
            {
                if (e.Button == MouseButtons.Right && DGV_TestCases.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None)
                {
                    contextMenuNewTest.Show(MousePosition);
                }
            }
        }

        private void newTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewTest();
        }

        private void TestMoveUp(int rowIndex)
        {
            if (rowIndex > 0)
            {
                TestCaseManager.Instance.Move((Guid)DGV_TestCases.Rows[rowIndex].Tag, rowIndex - 1);
                bool selectMovedRow = false;
                if (DGV_TestCases.Rows[rowIndex].Selected)
                {
                    selectMovedRow = true;
                }
                DGV_TestCases.Rows.InsertRange(rowIndex - 1, (DataGridViewRow)DGV_TestCases.Rows[rowIndex].Clone());
                for (int i = 0; i < DGV_TestCases.Columns.Count; i++)
                {
                    DGV_TestCases.Rows[rowIndex - 1].Cells[i].Value = DGV_TestCases.Rows[rowIndex + 1].Cells[i].Value;
                }
                DGV_TestCases.Rows.RemoveAt(rowIndex + 1);
                if (selectMovedRow)
                {
                    DGV_TestCases.ClearSelection();
                    DGV_TestCases.Rows[rowIndex - 1].Selected = true;
                }
                packageHasChanges = true;
                RearragneTestCasesID();
            }
        }

        private void RearragneTestCasesID()
        {
            int index = 0;
            foreach (var tc in TestCaseManager.Instance.TestCases)
            {
                tc.ID = index + 1;
                DGV_TestCases[TcColumns.TestCaseID.ToString(), index].Value = tc.ID;
                index++;
            }
        }

        private int getTestRow(ITestCase test)
        {
            if (test == null)
            {
                throw new ArgumentNullException("test", "Test For GetTestRow Method is null");
            }
            foreach (DataGridViewRow row in DGV_TestCases.Rows)
            {
                if((Guid)row.Tag == test.Uuid)
                    return row.Index;
            }
            return -1;
        }

        private void UpdateTestCaseProgress(int prevRow, int nextRow)
        {
            UpdateTestsRow(prevRow);
            if (nextRow != prevRow)
            {
                UpdateTestsRow(nextRow);
                DGV_TestCases.Rows[prevRow].Selected = false;
                DGV_TestCases.Rows[nextRow].Selected = true;
            }
        }

        private void DGV_TestCases_ColumnDividerDoubleClick(object sender, DataGridViewColumnDividerDoubleClickEventArgs e)
        {
            if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseDescription.ToString()].Index)
            {
                e.Handled = true;
                DataGridViewAutoSizeColumnMode oldMode = DGV_TestCases.Columns[e.ColumnIndex].AutoSizeMode;
                DGV_TestCases.Columns[e.ColumnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                int newWidth = DGV_TestCases.Columns[e.ColumnIndex].Width
                    + ComplianceTool.Properties.Resources.icon_manual.Width
                    + ComplianceTool.Properties.Resources.icon_setup.Width + 3;
                DGV_TestCases.Columns[e.ColumnIndex].AutoSizeMode = oldMode;
                DGV_TestCases.Columns[e.ColumnIndex].Width = newWidth;
            }
        }

        private void DGV_TestCases_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex > -1)
                {
                    if (_runningState == Status.NotRunning)
                    {
                        if (TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[e.RowIndex].Tag).CurrentStatus == Status.ERROR ||
                        TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[e.RowIndex].Tag).CurrentStatus == Status.Fail ||
                        TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[e.RowIndex].Tag).CurrentStatus == Status.Pass)
                        {
                            if (btnReport.Enabled && btnRun.Enabled)
                            {
                                toolStripViewTCReport.Enabled = true;
                            }
                            else
                            {
                                toolStripViewTCReport.Enabled = false;
                            }
                        }
                        else
                        {
                            toolStripViewTCReport.Enabled = false;
                        }
                        _contextMenuTCRowIndex = e.RowIndex;
                        if (!DGV_TestCases.Rows[_contextMenuTCRowIndex].Selected)
                        {
                            DGV_TestCases.ClearSelection();
                            DGV_TestCases.Rows[_contextMenuTCRowIndex].Selected = true;
                        }
                        if (DGV_TestCases.SelectedRows.Count > 1)
                        {
                            DisplayTestsMultiRowMenuStrips(false);
                        }
                        else
                        {
                            DisplayTestsMultiRowMenuStrips(true);
                        }
                        bool anyRowSelected = false, anyRowUnselected = false, hasAtLeastOneAutomatedTestCase;
                        foreach (DataGridViewRow row in DGV_TestCases.SelectedRows)
                        {
                            if ((bool)row.Cells[TcColumns.TestCaseRun.ToString()].Value)
                            {
                                anyRowSelected = true;
                            }
                            else
                            {
                                anyRowUnselected = true;
                            }
                            if (anyRowSelected && anyRowUnselected)
                            {
                                break;
                            }
                        }
                        toolStripSelectAllAutomated.Enabled = false;
                        hasAtLeastOneAutomatedTestCase = DGV_TestCases.Rows.Cast<DataGridViewRow>().Select(testRow => (Guid)testRow.Tag).Any(uuid => !TestCaseManager.Instance.GetTestCase(uuid).Manual);
                        toolStripSelect.Text = DGV_TestCases.SelectedRows.Count > 1 ? "Select Tests" : "Select Test";
                        toolStripUnselect.Text = DGV_TestCases.SelectedRows.Count > 1 ? "Unselect Tests" : "Unselect Test";

                        toolStripSelect.Visible = anyRowUnselected;
                        toolStripUnselect.Visible = anyRowSelected;
                        toolStripSelectAllAutomated.Enabled = hasAtLeastOneAutomatedTestCase;

                        contextMenuStripTestCases.Show(MousePosition);
                    }
                }
                else if (e.RowIndex == -1 && btnRun.Enabled)
                {
                    if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseRun.ToString()].Index)
                    {
                        contextMenuStripSelection.Show(MousePosition);
                        _currentContextMenuSelection = contextMenuSelection.TestRun;
                    }
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseStatus.ToString()].Index)
                    {
                        if (!DGV_TestCases.Rows[e.RowIndex].Cells[TcColumns.TestCaseStatus.ToString()].Value.ToString().Equals(Status.Paused) &&
                            btnReport.Enabled &&
                            btnRun.Enabled)
                        {
                            if (DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() != Status.Paused.ToString())
                            {
                                string testName = DGV_TestCases.Rows[e.RowIndex].Cells[TcColumns.TestCaseName.ToString()].Value.ToString();
                                testName = Utils.SpecialUriEncoder.EncodeUriUnescapedCharacters(Uri.EscapeDataString(testName));
                                ViewReport(true, testName, string.Empty, null);
                            }
                        }
                    }
                }
            }
        }

        private void DGV_TestCases_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.StateChanged == DataGridViewElementStates.Selected && bDGV_TestCases_Filled) //stateChanged is selected
            {
                if (e.Row.Tag != null)
                {
                    Guid tcuuid = (Guid)e.Row.Tag;
                    FillTestBlocksGrid(tcuuid);
                }
            }
        }
        #endregion
    }
}
