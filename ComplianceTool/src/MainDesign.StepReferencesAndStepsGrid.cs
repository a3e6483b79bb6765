/*
 * Keeps the cross-step parameter references of the selected test case consistent and fills the two
 * grids that show test cases and their steps. A parameter value containing "!GetValue(" refers to
 * another step by name, and an optional third comma-separated part picks which same-named step is
 * meant; 0 or no third part means the last one. The reference helpers check, shift or look up
 * those references when a step is added or deleted. The grid methods share the selected test-case
 * row: FillTestBlocks and UpdateTbRow apply only to the test case whose uuid is in that row's Tag.
 * The scroll handler and ScrolltoLastPosition share the saved scroll fields, so the steps grid
 * keeps its position when it is refilled for the same test case.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using PackagesManagerLib;
using TestCasesLib;
using ConfigMe;
using PETSCustomControls;
using System.Linq;
using log4net;
using Utils;

namespace ComplianceTool
{
    public partial class MainDesign
    {
        /// <summary>
        /// Returns false as soon as any step refers to a step name that does not occur earlier in
        /// array order, or asks for an occurrence beyond how many earlier steps have that name;
        /// otherwise returns true, including for an empty array.
        /// </summary>
        private bool CheckTestBlockStepCommunication(ILogicTestBlock[] testBlocks)
        {
            foreach (var testblock in testBlocks)
            {
                // Only parameters holding a reference are checked; the test is a substring match,
                // so the marker may sit anywhere in the value.
                var communicatedParmeters = testblock.GetParameters().Values.Where(r => r.Value.Contains("!GetValue("));
                if (communicatedParmeters.Any())
                {
                    foreach (var parameter in communicatedParmeters)
                    {
                        var parameterValue = parameter.Value;

                        // "!GetValue(" is stripped from the front and the length of "!GetValue( )"
                        // from the total, so the two closing characters ")!" are dropped;
                        // "!GetValue(A,B,2)!" gives "A,B,2" split into three parts.
                        var pramValueList = parameterValue.Substring("!GetValue(".Length, parameterValue.Length - "!GetValue( )".Length).Split(',');

                       
                        // Counts same-named steps placed before the current one in the array,
                        // found by stopping at the current step's ID. For example, with steps
                        // Read, Write, Read, Check, a reference to Read from Check gives 2.
                        var tbIndex = testBlocks.TakeWhile(r => r.ID != testblock.ID).Where(r => r.Name.Equals(pramValueList[0])).Count();
                        

                        // With no third part the index is 0, meaning the last earlier match; a
                        // non-numeric third part makes int.Parse throw.
                        int newTBValue = pramValueList.Length == 3 ? int.Parse(pramValueList[2]) : 0;


                        // In the example, an index of 3 against a count of 2 fails, and any
                        // reference to a name with no earlier step fails whatever its index.
                        if (tbIndex <= 0 || tbIndex < newTBValue)
                            return false;

                    }
                }
            }

            return true;
        }
        /// <summary>
        /// After newTB is placed at desRow, adjusts every other step's references to newTB's name
        /// and returns the same array, whose blocks are changed in place through SetParameters.
        /// </summary>
        private ILogicTestBlock[] ChangeStepCommunicationIndexes(ILogicTestBlock newTB, ILogicTestBlock[] testBlocks, int desRow)
        {

            // First pass: explicit numbered references to newTB's name move up by one when the
            // step they point at has an ID above desRow.
            foreach (var block in testBlocks.Where(r => r.ID != newTB.ID))
            {
                var blockParams = block.GetParameters();
                foreach (var param in blockParams)
                {
                    if (param.Value.Value.Contains("!GetValue("))
                    {
                        var key = param.Key;
                        var paramValue = param.Value.Value;
                        var pramValueList = Utils.TestStepCommunicator.Me.ParseParamterValue(paramValue);

                        if (pramValueList[0].Equals(newTB.Name))
                        {

                            if (pramValueList.Length > 2)
                            {

                                int newTBValue = int.Parse(pramValueList[2]);
                                int newTBID = 0;
                                if (newTBValue != 0)
                                {
                                    // Looks up the ID of the N-th step with that name in the
                                    // current array, newTB included. For example, if the 2nd
                                    // "Read" has ID 5 and desRow is 2, the third part goes from 2
                                    // to 3.
                                    newTBID = testBlocks.Where(r => r.Name.Equals(pramValueList[0])).ElementAt(newTBValue - 1).ID;
                                }
                                if (newTBValue != 0 && desRow < newTBID)
                                {
                                    pramValueList[2] = (newTBValue + 1).ToString();
                                    var newParamValue = Utils.TestStepCommunicator.Me.BuildParameterValue(pramValueList);
                                    blockParams.SetParameter(key, newParamValue);
                                }
                            }
                        }
                    }

                }


                // Parameters are written back for every block, whether or not one of them changed.
                block.SetParameters(blockParams);

            }


            // Second pass: references with index 0, or with only two parts, are rebuilt from their
            // parsed parts and stored again.
            foreach (var block in testBlocks.Where(r => r.ID != newTB.ID))
            {
                var blockParams = block.GetParameters();
                foreach (var param in blockParams)
                {
                    // The pass ends, and the array is returned, at the first parameter of any
                    // other step that has newTB's name, so steps after that one are not visited.
                    if (block.Name.Equals(newTB.Name))
                        return testBlocks;

                    if (param.Value.Value.Contains("!GetValue("))
                    {
                        var key = param.Key;
                        var paramValue = param.Value.Value;
                        var pramValueList = Utils.TestStepCommunicator.Me.ParseParamterValue(paramValue);
                        if (pramValueList[0].Equals(newTB.Name))
                        {


                            int newTBValue = 0;
                            if (pramValueList.Length == 2)
                            {
                                newTBValue = 0;
                            }
                            else
                            {
                                newTBValue = int.Parse(pramValueList[2]);
                            }

                            if (newTBValue == 0)
                            {
                                var count = testBlocks.Where(r => r.Name.Equals(pramValueList[0])).Count();

                                var newParamValue = Utils.TestStepCommunicator.Me.BuildParameterValue(pramValueList);
                                blockParams.SetParameter(key, newParamValue);
                                block.SetParameters(blockParams);
                            }



                        }
                    }

                }
            }

            return testBlocks;
        }

        /// <summary>
        /// With delete true, reports whether a later step (higher ID) has a reference that resolves
        /// to this exact step. With delete false, reports whether any other step has a parameter
        /// value mentioning its name at all.
        /// </summary>
        private bool CheckIfTBUsedByOtherSteps(ILogicTestBlock testblock, ILogicTestBlock[] testblocks, bool delete)
        {
            if (delete == true)
            {
                foreach (var block in testblocks.Where(r => r.ID > testblock.ID))
                {
                    var tbName = testblock.Name;
                    // Matching is a plain substring test on the name, so a name contained in a
                    // longer name also matches.
                    if (block.GetParameters().Values.Any(r => r.Value.Contains(tbName)))
                    {
                        foreach (var param in block.GetParameters().Where(r => r.Value.Value.Contains(tbName)))
                        {
                            var tbs = testblocks.Where(r => r.Name.Equals(tbName)).ToList();

                            var pramValueList = Utils.TestStepCommunicator.Me.ParseParamterValue(param.Value.Value);
                            int index = pramValueList.Length == 3 ? int.Parse(pramValueList[2]) : 0;

                            // Index 0 resolves to the last step with the name; an index N from 1
                            // to the count resolves to the N-th. Either way, it counts only when
                            // that step is the one given.
                            if (index == 0 && testblock.ID == tbs.LastOrDefault().ID)
                            {
                                return true;
                            }
                            else if (index > 0 && index <= tbs.Count && testblock.ID == tbs.ElementAt(index - 1).ID)
                            {
                                return true;
                            }

                        }
                    }
                }
            }
            else
            {
                // Any step but this one counts, whatever its position and whether or not the
                // mention is a "!GetValue(" reference.
                foreach (var block in testblocks.Where(r => r.ID != testblock.ID))
                {
                    if (block.GetParameters().Values.Any(r => r.Value.Contains(testblock.Name)))
                    {
                        return true;
                    }
                }
            }


            return false;
        }
        /// <summary>
        /// Before a step is deleted, lowers by one the numbered references in later steps that
        /// point at or past its position among same-named steps, and returns the same array.
        /// </summary>
        private ILogicTestBlock[] ChangeStepCommunicationIndexesInDeleteCase(ILogicTestBlock testblock, ILogicTestBlock[] testblocks)
        {
            foreach (var block in testblocks.Where(r => r.ID > testblock.ID))
            {
                var blockParams = block.GetParameters();
                foreach (var param in blockParams)
                {
                    if (param.Value.Value.Contains("!GetValue("))
                    {
                        var key = param.Key;
                        var paramValue = param.Value.Value;
                        var pramValueList = Utils.TestStepCommunicator.Me.ParseParamterValue(paramValue);

                        if (pramValueList[0].Equals(testblock.Name))
                        {

                            if (pramValueList.Length > 2)
                            {
                                int newTBValue = int.Parse(pramValueList[2]);
                                // The bound is how many same-named steps come before the deleted
                                // one. For example, deleting the 2nd "Read" gives 1, so references
                                // numbered 2 and 3 become 1 and 2, 1 stays, and 0 is never
                                // changed.
                                if (newTBValue != 0 && newTBValue > testblocks.Count(r => r.ID < testblock.ID && r.Name.Equals(testblock.Name)))
                                {

                                    pramValueList[2] = (newTBValue - 1).ToString();
                                    var newParamValue = Utils.TestStepCommunicator.Me.BuildParameterValue(pramValueList);
                                    blockParams.SetParameter(key, newParamValue);

                                }
                            }
                        }
                    }

                }


                block.SetParameters(blockParams);

            }


            return testblocks;
        }


        /// <summary>
        /// Index -1 adds tc as a new test case with the next ID. Any other index replaces the test
        /// case at that grid row with tc, keeping its position. The row is then selected or its
        /// steps reloaded.
        /// </summary>
        private void tcb_buildTestCase(ITestCase tc, int index)
        {
            int rowIndex;
            if (index == -1)
            {
                // The new ID is one more than the current row count, so IDs follow row order as
                // long as rows are only appended.
                tc.ID = DGV_TestCases.RowCount + 1;
                TestCasesLib.TestCaseManager.Instance.AddTestCase(tc);

                rowIndex = DGV_TestCases.Rows.Add(new object[] { tc.ID.ToString(),
                                                     true,
                                                     tc.Name,
                                                     tc.Description,
                                                     tc.LoopCounter,
                                                     tc.FailureBehavior,
                                                     tc.CurrentStatus});
            }
            else
            {
                // The row's Tag holds the uuid of the test case being replaced, which is removed
                // before tc is added and moved back to the same index.
                TestCaseManager.Instance.RemoveTestCase((Guid)(DGV_TestCases.Rows[index].Tag));
                TestCaseManager.Instance.AddTestCase(tc);
                TestCaseManager.Instance.Move(tc.Uuid, index);
                rowIndex = index;
            }
            FillTestsGrid();

            // If the row is not yet selected, only its selection is changed; if it is already
            // selected, the steps grid is refilled here directly.
            if (!DGV_TestCases.Rows[rowIndex].Selected)
            {
                DGV_TestCases.ClearSelection();
                DGV_TestCases.Rows[rowIndex].Selected = true;
            }
            else
            {
                Guid uuid = (Guid)DGV_TestCases.Rows[rowIndex].Tag;
                FillTestBlocksGrid(uuid);
            }
        }

        /// <summary>
        /// Fills the TestBlocks DataGridView
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="testBlocks"></param>
        private void FillTestBlocks(Guid uuid, ILogicTestBlock[] testBlocks)
        {
            // Results are dropped if they belong to a test case that is no longer the selected
            // row, so a late fill cannot overwrite another test case's steps.
            if (uuid == Guid.Empty)
                return;
            
            pictureBoxProcessing_step.Visible = false;
            if (DGV_TestCases.SelectedRows.Count == 0 || uuid != (Guid)DGV_TestCases.SelectedRows[0].Tag)
                return;

            if (DGV_TestBlocks.Rows.Count > 0)
                DGV_TestBlocks.Rows.Clear();

            // The grid's Tag records which test case it shows; DGV_TestCases_CellValueChanged
            // compares against it to decide between a full refill and a lighter update.
            DGV_TestBlocks.Tag = uuid;

            foreach (ILogicTestBlock TB in testBlocks)
            {
                String status = TB.CurrentStatus.ToString();
                // A finished step is shown as passed or failed from IsPass.
                if (TB.CurrentStatus == Status.COMPLETED)
                {
                    status = TB.IsPass ? Status.Pass.ToString() : Status.Fail.ToString();
                    
                }
                else if (TB.CurrentStatus == Status.Aborted)
                {
                    status = Status.Aborted.ToString();
                }
                try
                {
                    Boolean runSubTB = TB.RunTest;
                    // When the selected test case's Run box is unchecked, every step is shown
                    // unchecked, whatever its own RunTest value.
                    if (DGV_TestCases.SelectedRows.Count > 0 && (!(Boolean)DGV_TestCases.Rows[DGV_TestCases.SelectedRows[0].Index].Cells[TcColumns.TestCaseRun.ToString()].Value))
                    {
                        runSubTB = false;
                    }
                    int newRowIndex;

                    // Counts how many of the general parameters the step has. If the step has any
                    // parameter beyond them, the information image is shown in the parameter
                    // column; otherwise the Empty2 image is shown.
                    var tbParameters = GetGlobalAndGeneralParameters(TB);
                    var generalParamaters = GeneralParameters.Instance;
                    int numberOfParameters = 0;
                    foreach (var param in generalParamaters)
                    {
                        if (tbParameters.ContainsKey(param.Name))
                        {
                            numberOfParameters++;
                        }
                    }
                    if (tbParameters.Count != numberOfParameters)
                    {
                        newRowIndex = DGV_TestBlocks.Rows.Add(new object[] { TB.ID.ToString(),
                                                    runSubTB,
                                                    TB.Name,
                                                    TB.Description,
                                                    ComplianceTool.Properties.Resources.information,
                                                    TB.FailureBehavior.ToString(),
                                                    status,
                                                    TB.SubTestName});
                    }
                    else
                    {
                        newRowIndex = DGV_TestBlocks.Rows.Add(new object[] { TB.ID.ToString(),
                                                    runSubTB,
                                                    TB.Name,
                                                    TB.Description,
                                                    ComplianceTool.Properties.Resources.Empty2,
                                                    TB.FailureBehavior.ToString(),
                                                    status,
                                                    TB.SubTestName});
                    }



                    // The row Tag keeps the step's uuid so later handlers can map a row back to
                    // its block.
                    DGV_TestBlocks.Rows[newRowIndex].Tag = TB.Uuid;

                    UpdateTestInfoTitle(uuid);

                }
                catch (Exception e)
                {
                    ProgramMessage.ShowErrorMessage(e.Message, "Error");
                }
            }
            // The title is otherwise only updated inside the loop, so an empty test case needs
            // this call.
            if (testBlocks.Length == 0)
            {
                UpdateTestInfoTitle(uuid);//for the test cases without TBs clear the title in pane
            }

            // An unchecked test case makes the steps grid editable only from code; while a run is
            // active, every column is made read-only.
            if (DGV_TestCases.SelectedRows.Count > 0 && (!(Boolean)DGV_TestCases.Rows[DGV_TestCases.SelectedRows[0].Index].Cells[TcColumns.TestCaseRun.ToString()].Value))
            {
                DGV_TestBlocks.EditMode = DataGridViewEditMode.EditProgrammatically;
            }
            else
            {
                DGV_TestBlocks.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                if (_runningState != Status.NotRunning)
                {
                    foreach (DataGridViewColumn colum in DGV_TestBlocks.Columns)
                    {
                        colum.ReadOnly = true;
                    }
                }
            }

            ScrolltoLastPosition();
        }

        /// <summary>
        /// Saves the first visible row and the ID of the selected test case, so the position is
        /// restored only for the same test case.
        /// </summary>
        private void DGV_TestBlocks_Scroll(object sender, ScrollEventArgs e)
        {
            DGV_TestBlocks.SuspendLayout();
            _DGV_TestBlocksScrollPosition = DGV_TestBlocks.FirstDisplayedScrollingRowIndex;
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                Int32.TryParse(DGV_TestCases.SelectedRows[0].Cells[TcColumns.TestCaseID.ToString()].Value.ToString(), out _DGV_TestBlocksScrollPositionTestCaseID);
            }
            DGV_TestBlocks.ResumeLayout();
        }

        /// <summary>
        /// Restores the saved scroll row after a refill when the row still exists and the same test
        /// case is selected. Failures are only logged.
        /// </summary>
        private void ScrolltoLastPosition()
        {
            Int32 currentTestCaseID = 0;
            try
            {
                pictureBoxProcessing_step.Visible = false;

                if (DGV_TestBlocks.RowCount > _DGV_TestBlocksScrollPosition && DGV_TestCases.SelectedRows.Count > 0)
                {
                    Int32.TryParse(DGV_TestCases.SelectedRows[0].Cells[TcColumns.TestCaseID.ToString()].Value.ToString(), out currentTestCaseID);
                    if (currentTestCaseID == _DGV_TestBlocksScrollPositionTestCaseID)
                    {
                        DGV_TestBlocks.FirstDisplayedScrollingRowIndex = _DGV_TestBlocksScrollPosition;
                    }
                }
            }
            catch (Exception ex)
            {
                _debugLog.Error(String.Format("Exception: {0} --->  cuurentTestCaseID: {1}, _DGV_TestBlocksScrollPositionTestCaseID: {2}", ex, currentTestCaseID, _DGV_TestBlocksScrollPositionTestCaseID));
            }
        }

        /// <summary>
        /// This method is used to update the changed data for TB in DataGridView
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="tbRow"></param>
        private void UpdateTbRow(Guid uuid, int tbRow)
        {
            // With no selected row the update goes ahead; it stops only when a different test case
            // is selected.
            if (DGV_TestCases.SelectedRows.Count > 0 && (uuid != (Guid)DGV_TestCases.SelectedRows[0].Tag))
                return;
            pictureBoxProcessing_step.Visible = false;
            // tbRow is used both as the index into the test case's step list and as the grid row,
            // so the two must be in the same order.
            ILogicTestBlock TB = TestCaseManager.Instance.GetTestCase(uuid).TestBlocks[tbRow];
            String status = TB.CurrentStatus.ToString();
            if (TB.CurrentStatus == Status.COMPLETED)
            {
                status = TB.IsPass ? Status.Pass.ToString() : Status.Fail.ToString();
                // Each finished, skipped, waiting-for-user or reconnecting update moves
                // _currentStepIndex forward; Interlocked is used because the counter is also shared
                // with other threads.
                Interlocked.Increment(ref _currentStepIndex);
            }
            else if (TB.CurrentStatus == Status.Wait || TB.CurrentStatus == Status.RECONNECTING_STATE || TB.CurrentStatus == Status.SKIPPED)
            {
                Interlocked.Increment(ref _currentStepIndex);
            }
            else if (TB.CurrentStatus == Status.Aborted)
            {
                status = Status.Aborted.ToString();
            }
            try
            {

                // The status cell is set, and then the whole row is set again with its current
                // values and the new status.
                DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockStatus.ToString()].Value = status;
                DGV_TestBlocks.Rows[tbRow].SetValues(new object[]
                {
                        DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockID.ToString()].Value,
                        DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockRun.ToString()].Value,
                        DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockName.ToString()].Value,
                        DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockDescription.ToString()].Value,
                        DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockParameter.ToString()].Value,
                        DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockFailureBehavior.ToString()].Value,
                        status,
                        DGV_TestBlocks.Rows[tbRow].Cells[TBColumns.TestBlockSubTestName.ToString()].Value});
            }
            catch (Exception e)
            {
                _debugLog.Error("Exception occured in Filling Test Blocks Grid.", e);
            }
        }

        /// <summary>
        /// The steps pane's inner grid can be used only while its menu item is checked.
        /// </summary>
        private void toolStripMenuItemStepsPane_CheckStateChanged(object sender, EventArgs e)
        {
            innerGrid2.Enabled = toolStripMenuItemStepsPane.Checked; 
        }

        /// <summary>
        /// Called when a new cell value is entered in TestCases Datagridview, used to initiate TestBloacks Datagridview filling
        /// with corresponding testBlocks.
        /// </summary>
        private void DGV_TestCases_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header, which is not a real cell value change. Mono also raises
            // this event while Rows.Add fills a new row, before its Tag (the test's id) is set.
            if (e.RowIndex == -1 || DGV_TestCases.Rows[e.RowIndex].Tag == null)
                return;//header clicked - not a true cell value change

            // Edits made while a test is running or the background worker is busy do not mark the
            // package as changed.
            if (!backgroundWorkerTesting.IsBusy && RunningState == Status.NotRunning)
            {
                packageHasChanges = true;
            }

            if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseFailureBehavior.ToString()].Index)
            {
                Guid uuid = (Guid)DGV_TestCases.Rows[e.RowIndex].Tag;
                ITestCase tc = TestCaseManager.Instance.GetTestCase(uuid);
                if (tc != null)
                {
                    // The failure behavior is read from the cell text and parsed
                    // case-insensitively into the enum.
                    tc.FailureBehavior = (TestItemFailureBehavior)Enum.Parse(typeof(TestItemFailureBehavior), DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), true);
                }
            }
            else if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseRun.ToString()].Index)
            {
                // A Run change matters here only for the selected row, because only that test
                // case's steps are shown.
                if (DGV_TestCases.SelectedRows.Count > 0 && DGV_TestCases.SelectedRows[0].Index == e.RowIndex)
                {
                    Guid uuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;

                    // If the steps grid shows no test case or a different one, it is refilled.
                    // Otherwise only its run column, edit mode and the test case's RunTest are
                    // updated.
                    if (DGV_TestBlocks.Tag == null || uuid.CompareTo(DGV_TestBlocks.Tag) != 0)
                    {
                        FillTestBlocksGrid(uuid);
                    }
                    else
                    {
                        UpdateTestStepRunColumn(uuid);
                        if (!(Boolean)DGV_TestCases.Rows[e.RowIndex].Cells[TcColumns.TestCaseRun.ToString()].Value)
                        {
                            DGV_TestBlocks.EditMode = DataGridViewEditMode.EditProgrammatically;
                        }
                        else
                        {
                            DGV_TestBlocks.EditMode = DataGridViewEditMode.EditOnEnter;
                        }

                        TestCaseManager.Instance.GetTestCase(uuid).RunTest = (Boolean)DGV_TestCases.Rows[e.RowIndex].Cells[TcColumns.TestCaseRun.ToString()].Value;
                    }
                }
            }
            // An aborted test case is scrolled to the top of the grid so it is visible.
            if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseStatus.ToString()].Index)
            {
                Guid uuid = (Guid)DGV_TestCases.Rows[e.RowIndex].Tag;
                var tc = TestCaseManager.Instance.GetTestCase(uuid);
                if (tc != null)
                    if (tc.CurrentStatus == Status.Aborted)
                    {
                        DGV_TestCases.FirstDisplayedCell = DGV_TestCases.Rows[e.RowIndex].Cells[0];
                    }
            }
            if (DGV_TestCases.Columns != null)
            {
                if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseRepeat.ToString()].Index)
                {
                    Guid uuid = (Guid)DGV_TestCases.Rows[e.RowIndex].Tag;
                    // An empty repeat cell is refused, and the cell is reset to the test case's
                    // current LoopCounter.
                    if (DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                    {
                        ProgramMessage.ShowErrorMessage(INVALID_REPEAT_NUMBER_ERROR_MSG, "Error");
                        DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = TestCaseManager.Instance.GetTestCase(uuid).LoopCounter;
                        return;
                    }
                    uint repeat;
                    // The value must parse as an unsigned integer of at least 1. For example, "0",
                    // "-3" and "abc" are refused and reset, while "5" is accepted.
                    if (!(uint.TryParse(DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out repeat) && repeat >= 1))
                    {
                        ProgramMessage.ShowErrorMessage(INVALID_REPEAT_NUMBER_ERROR_MSG, "Error");
                        DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = TestCaseManager.Instance.GetTestCase(uuid).LoopCounter;
                        return;
                    }

                    // The parsed number is written back to the cell before it is copied into
                    // LoopCounter.
                    DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = repeat;
                    if (TestCaseManager.Instance.GetTestCase(uuid) != null)
                    {
                        TestCaseManager.Instance.GetTestCase(uuid).LoopCounter = Convert.ToUInt32(DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                    }
                }
            }
        }
    }
}
