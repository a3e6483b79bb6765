/*
 * Handles run selection, custom painting and drag and drop for the main form's test case grid and
 * test block (step) grid. A sub-test is a run of blocks that starts at a block with a non-empty
 * SubTestName and ends before the next such block. GetAllSubTests, SelectSubTest and
 * SubTestSelection set RunTest on whole runs, and cell painting draws a black line on top of each
 * run's first row. The block-level selection methods fetch the ITestCase from TestCaseManager by
 * the Guid in the selected test case row's Tag, change RunTest on its blocks and then pass that
 * Guid to FillTestBlocksGrid. Several handlers set packageHasChanges to mark the package as
 * modified. In edit mode CellMouseMove starts a Move drag that carries the dragged row index,
 * DGV_TestBlocks_DragDrop reads that index back as an int, and Copy drops add a new step.
 */
using APSCommon;
using ComplianceTool.Properties;
using Intel.PeTS.TDK;
using PackagesManagerLib;
using PETSCustomControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TestCasesLib;

namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        #region Testing Thread

        //produce a list of the sub test area - container with all points(rows ids) that part of the sub test.
        IEnumerable<Subtest> GetAllSubTests(ITestCase selectedTestcase)
        {
            // Each named block opens a sub-test; blocks before the first named block belong to
            // none. Example: names A,'','',B,'','' give (0,3) and (3,5). A named block that is
            // itself the last block gives no entry, because the inner loop never runs for it.
            List<Subtest> subTests = new List<Subtest>();
            for (int tbIndex = 0; tbIndex < selectedTestcase.TestBlocks.Length; tbIndex++)
            {
                
                if (!string.IsNullOrEmpty(selectedTestcase.TestBlocks[tbIndex].SubTestName)) // found sub test start
                {
                    // Scans forward for the block that closes this sub-test.
                    for (int tbIndex1 = tbIndex + 1; tbIndex1 < selectedTestcase.TestBlocks.Length; tbIndex1++)
                    {
                        
                        if (!string.IsNullOrEmpty(selectedTestcase.TestBlocks[tbIndex1].SubTestName)) // found sub test end or another sub test start
                        {
                            // EndIndex here is exclusive: it is the next sub-test's start.
                            subTests.Add(new Subtest(tbIndex, tbIndex1));
                            break;
                        }
                        else if (tbIndex1 == (selectedTestcase.TestBlocks.Length - 1)) // found end of test block
                        {
                            // Here EndIndex is the last block itself; SelectSubTest's i < EndIndex
                            // loop leaves it out and then handles it separately.
                            subTests.Add(new Subtest(tbIndex, tbIndex1));
                            break;
                        }
                    }
                }
            }
            return subTests;
        }

        void SelectSubTest(ITestCase relatedTestcase, Subtest subtest)
        {
            // Sets RunTest only to true, from StartIndex up to but not including EndIndex. With
            // (3,5) over six blocks, blocks 3 and 4 are set here.
            for (int i = subtest.StartIndex; i < subtest.EndIndex; i++)
            {
                relatedTestcase.TestBlocks[i].RunTest = true;
            }
            // When the sub-test reaches the last block and that block is unnamed, the block
            // belongs to this sub-test and copies RunTest from the block before it. In the (3,5)
            // example block 5 takes block 4's true. A named last block starts its own sub-test and
            // is left alone.
            if (subtest.EndIndex == relatedTestcase.TestBlocks.Length - 1 && string.IsNullOrEmpty(relatedTestcase.TestBlocks.Last().SubTestName))
            {
                relatedTestcase.TestBlocks.Last().RunTest = relatedTestcase.TestBlocks.ElementAt(relatedTestcase.TestBlocks.Length - 2).RunTest;
            }
            FillTestBlocksGrid(relatedTestcase.Uuid);
        }

        /// <summary>
        /// Clears the run flag for every test case, both in the grid and in the model.
        /// </summary>
        void UnSelectAllTests()
        {
            // Each row's Tag must be a Guid that TestCaseManager can resolve. The checkbox cell
            // and the model's RunTest are both cleared so the grid and the model agree.
            foreach (DataGridViewRow dgvRow in DGV_TestCases.Rows)
            {
                dgvRow.Cells[TcColumns.TestCaseRun.ToString()].Value = false;
                Guid rowTagGuid = (Guid)dgvRow.Tag;
                TestCaseManager.Instance.GetTestCase(rowTagGuid).RunTest = false;
            }
            // RefreshEdit reloads the current cell from its value, so a checkbox that is being
            // edited shows the cleared state.
            DGV_TestCases.RefreshEdit();
        }

        void SelectAllTestBlocks()
        {
            // Only the first selected test case row is used; with none selected, nothing happens.
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                Guid testcaseIdGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                ITestCase testCase = TestCaseManager.Instance.GetTestCase(testcaseIdGuid);
                // The loop is bounded by the grid's row count and indexes TestBlocks by position,
                // so grid row i must show TestBlocks[i].
                for (int i = 0; i < DGV_TestBlocks.Rows.Count; i++)
                {
                    testCase.TestBlocks[i].RunTest=true;
                }
                FillTestBlocksGrid(testcaseIdGuid);
            }
        }
        void UnSelectAllTestBlocks()
        {       
            // if we change state of RunTest for TB we should set a flag that package has changes.
            if (!backgroundWorkerTesting.IsBusy && RunningState == Status.NotRunning)
            {
                if (_editMode)
                {
                    packageHasChanges = true;
                }
            }
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                Guid testcaseIdGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                ITestCase testCase = TestCaseManager.Instance.GetTestCase(testcaseIdGuid);
                for (int i = 0; i < DGV_TestBlocks.Rows.Count; i++)
                {
                    testCase.TestBlocks[i].RunTest = false;
                }
                FillTestBlocksGrid(testcaseIdGuid);
            }
        }

        void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Dispatches on which grid the context menu was opened for; any other selection value
            // does nothing.
            switch (_currentContextMenuSelection)
            {
                case contextMenuSelection.TestRun:
                    SelectAllTests();
                    break;
                case contextMenuSelection.TestBlockRun:
                    SelectAllTestBlocks();
                    break;

            }
        }

        void unselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            switch (_currentContextMenuSelection)
            {
                case contextMenuSelection.TestRun:
                    UnSelectAllTests();
                    break;
                case contextMenuSelection.TestBlockRun:
                    UnSelectAllTestBlocks();
                    break;

            }
        }

        private void DGV_TestCases_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // DataGridView reuses its editing control across cells, so the handler is removed
            // first. Without that it would stay attached when the same TextBox edits another
            // column, or would be added twice.
            e.Control.KeyPress -= RepeatColumn_KeyPress;

            // Only the repeat-count column gets the digit filter.
            if (DGV_TestCases.CurrentCell.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseRepeat.ToString()].Index)
            {
                if (e.Control is TextBox tb)
                {
                    tb.KeyPress += RepeatColumn_KeyPress;
                }
            }
        }

        private void RepeatColumn_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace pass, so editing keys still work. Any other
            // non-digit shows the error, and Handled = true keeps it out of the TextBox.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                ProgramMessage.ShowErrorMessage(INVALID_REPEAT_NUMBER_ERROR_MSG, "Error");
                e.Handled = true;
            }
        }

        private void DGV_TestCases_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The hand cursor marks a status cell that has a result to open. That needs a data
            // row, both the report and run buttons enabled, and a status other than NotRun.
            if (e.RowIndex > -1)
            //if user hover on row return
            {
                if (btnReport.Enabled && btnRun.Enabled)
                {
                    if (DGV_TestCases.Columns != null)
                    {
                        if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseStatus.ToString()].Index)
                        {
                            if (DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() != Status.NotRun.ToString())
                            {
                                this.Cursor = Cursors.Hand;
                                // Returning keeps the hand cursor; every other path falls through
                                // to the default cursor.
                                return;
                            }
                        }
                    }
                }
            }
            this.Cursor = Cursors.Default;
        }

        private void DGV_TestCases_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void DGV_TestCases_DirtyChange(object sender, EventArgs e)
        {
            // Commits the current cell's pending edit at once, so a checkbox toggle updates the
            // cell value and raises the value-change handling without waiting for the cell to lose
            // focus.
            DGV_TestCases.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// For each selected block row, sets RunTest to select on the whole sub-test that row
        /// belongs to, from its header row down to the row before the next header.
        /// </summary>
        private void SubTestSelection(bool select)
        {
            btnHelp.Focus();
            //since we change RunTest flag related LPB is changed, we change the flag that package has changes.
            if (!backgroundWorkerTesting.IsBusy && RunningState == Status.NotRunning)
            {
                if (_editMode)
                {
                    packageHasChanges = true;
                }
            }
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                Guid testcaseIdGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                ITestCase testCase = TestCaseManager.Instance.GetTestCase(testcaseIdGuid);
                // Starts as the row index of the last entry in the selection collection, and is
                // reused below as the scan cursor.
                int lastRowIndex = DGV_TestBlocks.SelectedRows[DGV_TestBlocks.SelectedRows.Count - 1].Index;

                // Walks the selection collection from its last entry to its first; each pass
                // expands one selected row to its sub-test.
                for (int i = DGV_TestBlocks.SelectedRows.Count - 1; i >= 0; i--)
                {
                    DGV_TestBlocks.SelectedRows[i].Selected = true;
                    // Steps i to earlier entries while the row where the previous downward scan
                    // stopped is below the selected-row count and greater than this entry's row
                    // index. i > 0 keeps i from going negative. On the first pass lastRowIndex
                    // equals the entry's own index, so nothing is skipped.
                    while (lastRowIndex < DGV_TestBlocks.SelectedRows.Count && lastRowIndex > DGV_TestBlocks.SelectedRows[i].Index && i > 0)
                    {
                        i--;
                        DGV_TestBlocks.SelectedRows[i].Selected = true;
                    }
                    lastRowIndex = DGV_TestBlocks.SelectedRows[i].Index;

                    //up
                    for (; lastRowIndex >= 0; lastRowIndex--)
                    {
                        // The upward scan includes the selected row and stops after setting the
                        // first named block it meets, which is the sub-test header. If no header
                        // lies above, every row up to 0 is set. Example: with names A,'','',B and
                        // row 2 selected, rows 2, 1 and 0 are set.
                        testCase.TestBlocks[lastRowIndex].RunTest = select;
                        if (!string.IsNullOrEmpty(testCase.TestBlocks[lastRowIndex].SubTestName))
                        {
                            break;
                        }
                    }
                    //down
                    for (lastRowIndex = DGV_TestBlocks.SelectedRows[i].Index + 1; lastRowIndex < DGV_TestBlocks.Rows.Count; lastRowIndex++)
                    {
                        // The downward scan starts below the selected row and stops before the
                        // next header, so the next sub-test is untouched. In the example, row 3
                        // (B) breaks the loop at once.
                        if (!string.IsNullOrEmpty(testCase.TestBlocks[lastRowIndex].SubTestName))
                        {
                            break;
                        }
                        testCase.TestBlocks[lastRowIndex].RunTest = select;
                    }
                }

                FillTestBlocksGrid(testcaseIdGuid);
            }
        }

        #endregion
        private void DGV_TestBlocks_DragEnter(object sender, DragEventArgs e)
        {
            // The effect mirrors the source's allowed effect only when that is exactly Copy or
            // exactly Move. A combined Copy|Move value matches neither branch, and Effect is not
            // set here.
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
        /// Adds or moves a step in the selected test case when an item is dropped on the blocks
        /// grid.
        /// </summary>
        private void DGV_TestBlocks_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are ignored while a run is active.
            if (_runningState == Status.NotRunning)
            {
                if (DGV_TestCases.RowCount == 0)
                {
                    ProgramMessage.ShowMessage("In order to add a step you need to create a test first.", "Message");
                    return;
                }
                if (DGV_TestCases.SelectedRows.Count == 0)
                {
                    ProgramMessage.ShowMessage("A test should be selected in order to add steps", "Message");
                    return;
                }
                //e.effect is coming from the initial state of the Do Drag and Drop call
                Guid testcaseIdGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                // The target test case comes from the Guid Tag of the first selected test case
                // row; an id that the manager does not resolve ends the drop.
                ITestCase testCase = TestCaseManager.Instance.GetTestCase(testcaseIdGuid);
                if (testCase == null)
                {
                    return;
                }
                //Get the row that the drag happened on
                Point clientPoint = this.DGV_TestBlocks.PointToClient(new Point(e.X, e.Y));
                // PointToClient turns the drop's screen coordinates into grid coordinates. HitTest
                // gives -1 as RowIndex when the point is not over a data row, for example below
                // the last row.
                int indexOfItemUnderMouseToDrop = this.DGV_TestBlocks.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
                //if we change config with drag and drop we should set the flag packagesHasChanges
                if (_editMode)
                {
                    packageHasChanges = true;
                }

                // Copy drops add a new step and Move drops reorder an existing one. The effect was
                // set in DGV_TestBlocks_DragEnter from the source's allowed effect.
                if (e.Effect == DragDropEffects.Copy)
                {
                    // Dropping below the rows appends the step: the insert index becomes RowCount,
                    // one past the last row.
                    if (indexOfItemUnderMouseToDrop == -1)
                    {
                        // -1 means the drag drop was dropped in an empty space
                        indexOfItemUnderMouseToDrop = DGV_TestBlocks.RowCount;
                    }
                    DragDropNewStep(e, testcaseIdGuid, testCase, indexOfItemUnderMouseToDrop);
                }
                else if (e.Effect == DragDropEffects.Move)
                {
                    // A move needs a target row, so dropping on empty space cancels it.
                    if (indexOfItemUnderMouseToDrop == -1)
                    {
                        return;
                    }
                    else
                    {
                        //Get the index of the item the mouse is below or in case of new TB, on later
                        int draggedTestblockIndex = (int)e.Data.GetData(typeof(int));
                        // The payload is the int row index passed to DoDragDrop in
                        // DGV_TestBlocks_CellMouseMove; dropping a row onto itself changes
                        // nothing.
                        if (draggedTestblockIndex == indexOfItemUnderMouseToDrop)
                        {
                            return;
                        }
                        DragDropMoveStep(testcaseIdGuid, testCase, indexOfItemUnderMouseToDrop, draggedTestblockIndex);
                    }
                }
            }
        }

        private void DGV_TestBlocks_ColumnDividerDoubleClick(object sender, DataGridViewColumnDividerDoubleClickEventArgs e)
        {
            // Only the description column gets this custom fit; Handled = true stops the grid's
            // own auto-fit.
            if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockDescription.ToString()].Index)
            {
                e.Handled = true;
                // Switching the column to AllCells for a moment makes the grid size it to its
                // widest description.
                DataGridViewAutoSizeColumnMode originalAutoSizeMode = DGV_TestBlocks.Columns[e.ColumnIndex].AutoSizeMode;
                DGV_TestBlocks.Columns[e.ColumnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                // The icon widths and MARGIN are added because PaintNameDescriptionColumns shifts
                // description text right by the manual and setup icon widths plus 3 pixels. The
                // plain text width alone would clip it.
                int maxWidth = DGV_TestBlocks.Columns[e.ColumnIndex].Width + Resources.icon_setup.Width + Resources.icon_manual.Width + MARGIN;
                // The column's own mode is restored before the computed width is assigned.
                DGV_TestBlocks.Columns[e.ColumnIndex].AutoSizeMode = originalAutoSizeMode;
                DGV_TestBlocks.Columns[e.ColumnIndex].Width = maxWidth;
            }
        }

        internal bool IsDisplayedRow(DataGridView dgv, int rowIndex)
        {

            // DisplayedRowCount(true) also counts partly visible rows. Example: first displayed
            // row 10 with 5 displayed rows gives the range 10 to 14 inclusive.
            int visibleRowsCount = dgv.DisplayedRowCount(true);
            int firstRowIndexOnScreen = dgv.FirstDisplayedCell.RowIndex;
            int lastRowIndexOnScreen = firstRowIndexOnScreen + visibleRowsCount - 1;
            return (rowIndex >= firstRowIndexOnScreen) && (rowIndex <= lastRowIndexOnScreen);
        }
        //change status of test block
        private void DGV_TestBlocks_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // update marks a model change after which, in edit mode, the step properties are
            // reloaded.
            bool update = false;
            // Mono also raises this event while Rows.Add fills a new row, before its Tag is set.
            if (e.RowIndex == -1 || DGV_TestBlocks.Rows[e.RowIndex].Tag == null) return;
            // we check if its done by pilot we should set a flag that the package has changes -if its stop/start this flag can be changes as well.
            if (!backgroundWorkerTesting.IsBusy)
            {
               // Any value change outside a background test run marks the package as changed,
               // whether or not edit mode is on.
               packageHasChanges = true;
            }
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                Guid testcaseIdGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                // The block is found by the Guid in the row's Tag within the selected test case; a
                // Guid the test case does not resolve ends the handler.
                ILogicTestBlock relatedTestblock = TestCaseManager.Instance.GetTestCase(testcaseIdGuid).GetTestBlock((Guid)DGV_TestBlocks.Rows[e.RowIndex].Tag);
                if (relatedTestblock == null) return;
                if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockFailureBehavior.ToString()].Index)
                {
                    // The cell text is parsed case-insensitively into TestItemFailureBehavior;
                    // text that matches no member name makes Enum.Parse throw.
                    relatedTestblock.FailureBehavior = (TestItemFailureBehavior)Enum.Parse(typeof(TestItemFailureBehavior), DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), true);
                    update = true;

                }
                else if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockRun.ToString()].Index)
                {
                    // The model's RunTest takes the checkbox value only while saveChange is set;
                    // otherwise the cell change is not written back.
                    if (saveChange)
                    {
                        relatedTestblock.RunTest = (bool)DGV_TestBlocks.Rows[e.RowIndex].Cells[TBColumns.TestBlockRun.ToString()].Value;
                        update = true;
                    }
                }
                else if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockStatus.ToString()].Index)
                {
                    // When a block switches to Running and its first cell is off screen, the grid
                    // scrolls so that row becomes the first displayed, keeping the running step in
                    // view.
                    if (DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == Status.Running.ToString() && !DGV_TestBlocks.Rows[e.RowIndex].Cells[0].Displayed)
                    {
                        DGV_TestBlocks.FirstDisplayedCell = DGV_TestBlocks.Rows[e.RowIndex].Cells[0];
                    }
                }
                // after an update in edit mode we reload the step properties.
                if (update && _editMode)
                {
                    // The block is passed by ref together with UpdateDgv_BlocksRow.
                    stepsProperties.LoadProperties(ref relatedTestblock, UpdateDgv_BlocksRow);
                }
            }
        }

        private void DGV_TestBlocks_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only tagged data rows get custom cell painting. Untagged data rows keep the grid's
            // default painting, and the header row (index -1) goes to PaintGridHeaders.
            if (e.RowIndex > -1 && DGV_TestBlocks.Rows[e.RowIndex].Tag != null)
            {
                if (DGV_TestCases.SelectedRows.Count > 0)
                {
                    Guid gTestCase = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                    ILogicTestBlock currentRowTB = TestCaseManager.Instance.GetTestCase(gTestCase).GetTestBlock((Guid)DGV_TestBlocks.Rows[e.RowIndex].Tag);
                    if (currentRowTB != null)
                    {
                        // A non-empty SubTestName marks the first row of a sub-test.
                        bool HasSubTest = !string.IsNullOrEmpty(currentRowTB.SubTestName);
                        if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockStatus.ToString()].Index)
                        {
                            PaintStatusColumn(e, currentRowTB);
                        }
                        else if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockName.ToString()].Index || e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockDescription.ToString()].Index)
                        {
                            PaintNameDescriptionColumns(e);
                        }
                        else if (HasSubTest)
                        {
                            e.Handled = true;
                            // Handled blocks the default painting. The 3 by 3 area is only the clip
                            // bounds: the whole cell is painted here, before the sub-test line below.
                            e.Paint(new Rectangle(e.CellBounds.X, e.CellBounds.Y, 3, 3), e.PaintParts);
                        }
                        // The black top line is drawn after the cell contents so the background
                        // fill does not cover it. It runs across every cell of a sub-test's first
                        // row, marking where the sub-test begins.
                        if (HasSubTest)
                        {
                            DrawSubTestLine(e);
                        }
                    }
                }
            }
            else if (e.RowIndex == -1)
            {
                // This branch also gets the top-left header cell, whose RowIndex is -1 as well.
                PaintGridHeaders(e);
            }
        }

        /// <summary>
        /// Draws a status cell's background and text according to its row's selection state; y is
        /// the text top computed by the caller.
        /// </summary>
        private void SetSelectionColor(DataGridViewCellPaintingEventArgs e, int y)
        {
            // e.Value is non-null here because PaintStatusColumn returns early on null. A value
            // that is not a Status name makes Enum.Parse throw.
            string esStat = e.Value.ToString();
            Status currentCellStatus = (Status)Enum.Parse(typeof(Status), esStat);
            // A selected row's cell is filled 2 pixels inside its edges. The text starts 3 + 3
            // pixels plus one progress icon width from the left, which leaves room for the status
            // icon the caller draws at X + 3.
            if (DGV_TestBlocks.Rows[e.RowIndex].Selected)
            {
                using (SolidBrush brush = new SolidBrush(e.CellStyle.SelectionBackColor))
                {
                    e.Graphics.FillRectangle(brush, new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 2, e.CellBounds.Width - 4, e.CellBounds.Height - 4));
                }
                if (e.Value != null)
                {
                    using (SolidBrush brush = new SolidBrush(e.CellStyle.SelectionForeColor))
                    {
                        e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, brush, e.CellBounds.X + 3 + 3 + imageListProgressIcons.ImageSize.Width, y);
                    }
                }
            }
            else
            {
                // An unselected cell is filled over its whole bounds, which covers the grid line.
                // The right border is therefore redrawn in GridColor on the cell's last pixel
                // column.
                using (SolidBrush brush = new SolidBrush(e.CellStyle.BackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
                var linePoints = new Point[2];
                linePoints[0] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y);
                linePoints[1] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height);
                using (var pen = new Pen(DGV_TestBlocks.GridColor))
                {
                    e.Graphics.DrawLines(pen, linePoints);
                }
                if (e.Value != null)
                {
                    using (SolidBrush brush = new SolidBrush(e.CellStyle.ForeColor))
                    {
                        e.Graphics.DrawString(esStat, e.CellStyle.Font, brush, e.CellBounds.X + 3 + 3 + imageListProgressIcons.ImageSize.Width, y);
                    }
                }
            }
        }

        private void PaintGridHeaders(DataGridViewCellPaintingEventArgs e)
        {
            // Handled = true replaces the grid's default header painting.
            e.Handled = true;
            int myTextX = e.CellBounds.X + 3;
            // The text is centred vertically by the progress icon height, not by the font height.
            int my_TextY = e.CellBounds.Y + (e.CellBounds.Height - imageListProgressIcons.ImageSize.Height) / 2;
            // The background image is drawn at twice the cell width, so it reaches past the cell's
            // right edge.
            e.Graphics.DrawImage(Resources.table_subheader_center, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width * 2, e.CellBounds.Height);
            if (e.Value != null)
            {
                using (SolidBrush brush = new SolidBrush(e.CellStyle.ForeColor))
                {
                    e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, brush, myTextX, my_TextY);
                }
            }
            // The separator is drawn 3 pixels left of this cell's left edge, on the border with
            // the previous column.
            e.Graphics.DrawImage(Resources.table_header_seperator, e.CellBounds.Left - 3, e.CellBounds.Y);
        }

        private void PaintNameDescriptionColumns(DataGridViewCellPaintingEventArgs e)
        {
            e.Handled = true;
            e.Paint(new Rectangle(e.CellBounds.X, e.CellBounds.Y, 3, 3), e.PaintParts);
            try
            {
                // The tooltip shows the full text, which may be clipped in the cell. A
                // FormattedValue that is not a string makes the cast throw and lands in the catch
                // below.
                DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = (string)e.FormattedValue;
                Font testFont = e.CellStyle.Font;
                int myTextX = e.CellBounds.X + 3;
                int my_TextY = e.CellBounds.Y + (e.CellBounds.Height - testFont.Height) / 2;
                bool isManual = false;
                bool isSetup = false;
                int setupIconWidth = 0;
                // Only description cells look up the block's manual flag and step type, and their
                // text shifts right by both icon widths plus 3 pixels even when neither icon is
                // shown, so descriptions line up. Each lookup has its own catch, so a missing
                // block or test case just hides that icon.
                if ((e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockDescription.ToString()].Index) && (DGV_TestBlocks.Rows[e.RowIndex].Tag != null))
                {
                    try
                    {
                        isManual = TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.SelectedRows[0].Tag).GetTestBlock((Guid)DGV_TestBlocks.Rows[e.RowIndex].Tag).Manual;
                    }
                    catch { isManual = false; }
                    myTextX = myTextX + Resources.icon_manual.Width + Resources.icon_setup.Width + 3;
                    try
                    {
                        isSetup = TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.SelectedRows[0].Tag).GetTestBlock((Guid)DGV_TestBlocks.Rows[e.RowIndex].Tag).TestStepType == StepType.setup ? true : false;
                    }
                    catch { isSetup = false; }
                }
                // paint background
                if (DGV_TestBlocks.Rows[e.RowIndex].Selected)
                {
                    // Same fill rules as SetSelectionColor: 2-pixel inset when selected, full fill
                    // plus a redrawn right border otherwise.
                    using (SolidBrush brush = new SolidBrush(e.CellStyle.SelectionBackColor))
                        e.Graphics.FillRectangle(brush, new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 2, e.CellBounds.Width - 4, e.CellBounds.Height - 4));
                    #region Text
                    if (e.Value != null)
                    {
                        using (SolidBrush brush = new SolidBrush(e.CellStyle.SelectionForeColor))
                            e.Graphics.DrawString(e.Value.ToString(), testFont, brush, myTextX, my_TextY);
                    }
                    #endregion Text
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(e.CellStyle.BackColor))
                        e.Graphics.FillRectangle(brush, e.CellBounds);
                    var linePoints = new Point[2];
                    linePoints[0] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y);
                    linePoints[1] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height);
                    using (var pen = new Pen(DGV_TestBlocks.GridColor))
                    {
                        e.Graphics.DrawLines(pen, linePoints);
                    }
                    #region Text
                    if (e.Value != null)
                    {
                        using (SolidBrush brush = new SolidBrush(e.CellStyle.ForeColor))
                            e.Graphics.DrawString(e.Value.ToString(), testFont, brush, myTextX, my_TextY);
                    }
                    #endregion Text
                }
                // The setup icon sits at X + 3. The manual icon follows it, shifted by the setup
                // icon's width only when that icon was drawn.
                if (isSetup)
                {
                    e.Graphics.DrawImage(_icons[4], e.CellBounds.X + 3, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_setup.Size.Height) / 2);
                    setupIconWidth = _icons[4].Width;
                }
                if (isManual)
                {
                    e.Graphics.DrawImage(_icons[2], e.CellBounds.X + 3 + setupIconWidth, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_manual.Size.Height) / 2);
                }
            }
            catch (Exception)
            {
                // On any painting error, the selection is cleared, focus moves to btnHelp and back
                // to the grid, and the first previously selected row is selected again.
                int selectedRowIndex = DGV_TestBlocks.SelectedRows[0].Index;
                DGV_TestBlocks.ClearSelection();
                btnHelp.Focus();
                DGV_TestBlocks.Rows[selectedRowIndex].Selected = true;
                DGV_TestBlocks.Focus();
                // Ignore bad Lpb
            }
        }

        private void PaintStatusColumn(DataGridViewCellPaintingEventArgs e, ILogicTestBlock currentRowTB)
        {
            // A null status leaves the cell to default painting, because Handled is not yet set.
            if (e.Value == null)
                return;
            bool isWarning = currentRowTB.isWarning;
            int my_TextY = e.CellBounds.Y + (e.CellBounds.Height - imageListProgressIcons.ImageSize.Height) / 2;
            Status currentCellStatus = (Status)Enum.Parse(typeof(Status), e.Value.ToString());
            // Every status cell paint hides the processing picture box, and only a Running cell's
            // paint shows it again through ShowRunningIcon, so the box follows the running row.
            pictureBoxProcessing_step.Visible = false;

            if (currentCellStatus == Status.Failed ||
                currentCellStatus == Status.SucceedWithUserActions ||
                currentCellStatus == Status.Aborted ||
                currentCellStatus == Status.NotApplicable)
            {
                // && binds tighter than ||, so this reads as (report and run enabled and
                // NotRunning) or Running or Paused. In those states, result statuses are drawn
                // blue and underlined like links.
                if (btnReport.Enabled && btnRun.Enabled && RunningState == Status.NotRunning || (RunningState == Status.Running || RunningState == Status.Paused))
                {
                    e.CellStyle.ForeColor = Color.Blue;
                    e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Underline);
                }
            }

            // Handled and the clipped Paint call draw the default cell first. SetSelectionColor
            // then overdraws the background and text, and the status icon is drawn last, on top.
            e.Handled = true;
            e.Paint(new Rectangle(e.CellBounds.X, e.CellBounds.Y, 3, 3), e.PaintParts);
            SetSelectionColor(e, my_TextY);
            int myTextX = e.CellBounds.X + 3;

            // Statuses not listed here get text only, with no icon.
            switch (currentCellStatus)
            {
                case Status.Failed:
                case Status.Aborted:
                    //draw icon
                    if (!isWarning)
                    {
                        e.Graphics.DrawImage(_icons[1], new Point(myTextX, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_failed.Size.Height) / 2));
                    }
                    else
                    {
                        e.Graphics.DrawImage(_icons[6], new Point(myTextX, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.w_Icon.Size.Height) / 2));

                        DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "its not a mandatory TB";
                    }
                    break;
                case Status.SucceedWithUserActions:
                    // As for failures, isWarning swaps in the warning icon and sets a tooltip.
                    if (!isWarning)
                    {
                        e.Graphics.DrawImage(_icons[0], new Point(myTextX, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_succeed.Size.Height) / 2));
                    }
                    else
                    {
                        e.Graphics.DrawImage(_icons[6], new Point(myTextX, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.w_Icon.Size.Height) / 2));
                        DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "User actions were involved during the execution";
                    }
                    break;
                case Status.NotApplicable:
                    e.Graphics.DrawImage(_icons[7], new Point(myTextX, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_succeed.Size.Height) / 2));
                    break;
                case Status.Running:
                    // Running uses the picture box control placed over the cell instead of drawing
                    // into the cell's Graphics.
                    ShowRunningIcon(e);
                    break;
            }
        }

        private void ShowRunningIcon(DataGridViewCellPaintingEventArgs e)
        {
            Rectangle cellBounds = e.CellBounds;
            // The box's background matches the row's fill: the selection colour when this row is
            // the first selected row, the normal back colour otherwise. Only SelectedRows[0] is
            // compared.
            if ((DGV_TestBlocks.SelectedRows.Count > 0) && (DGV_TestBlocks.SelectedRows[0].Index == e.RowIndex))
            {
                pictureBoxProcessing_step.BackColor = e.CellStyle.SelectionBackColor;
            }
            else
            {
                pictureBoxProcessing_step.BackColor = e.CellStyle.BackColor;
            }
            // The box is placed 3 pixels from the left edge, where other statuses draw their icon,
            // and centred vertically by its own height.
            pictureBoxProcessing_step.Location = new Point(cellBounds.X + 3, cellBounds.Y + (cellBounds.Height - pictureBoxProcessing_step.Height) / 2);
            pictureBoxProcessing_step.Visible = true;
        }

        private static void DrawSubTestLine(DataGridViewCellPaintingEventArgs e)
        {
            // The line runs along the cell's top edge from its left pixel to its last pixel
            // column, so the cells of a row join into one row-wide line.
            var linePoints = new Point[2];
            linePoints[0] = new Point(e.CellBounds.X, e.CellBounds.Y);
            linePoints[1] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y);
            using (var pen = new Pen(Color.Black))
            {
                e.Graphics.DrawLine(pen, linePoints[0], linePoints[1]);
            }
        }

        private void DGV_TestBlocks_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_editMode)
            {
                // Releasing the button clears the drag rectangle, so CellMouseMove starts no drag
                // until a new rectangle is set.
                _dragBoxFromMouseDown = Rectangle.Empty;
            }
            // Detect if RunTest column was click (if its not we leave)
            if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockRun.ToString()].Index)
            {
                //select the model and commit changes in it (that will trigger the dirty data change event and then the cellvaluechanged event)
                DGV_TestBlocks.Focus();
                DGV_TestBlocks.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void DGV_TestBlocks_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Same hand-cursor rule as the test case grid: a data row, the report and run buttons
            // enabled, and a status other than NotRun.
            bool showHandCursor = false;
            if (e.RowIndex > -1)
            //if user hover on row return
            {
                if (btnReport.Enabled && btnRun.Enabled)
                {
                    if (e.ColumnIndex == DGV_TestBlocks.Columns[TBColumns.TestBlockStatus.ToString()].Index)
                    {
                        if (DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() != Status.NotRun.ToString())
                        {
                            showHandCursor = true;
                        }
                    }
                }
            }
            this.Cursor = showHandCursor ? Cursors.Hand : Cursors.Default;

            if (_editMode)
            {
                // Get the mouse button.
                if (e.Button == MouseButtons.Left)
                {
                    // If the mouse moves outside the rectangle, start the drag.
                    // dragBoxFromMouseDown represents the current selected TB from user input
                    if (_dragBoxFromMouseDown != Rectangle.Empty &&
                        !_dragBoxFromMouseDown.Contains(e.X, e.Y) &&
                        DGV_TestBlocks.SelectedRows.Count > 0)
                    {
                        // The first selected row is the one dragged; its index is the int payload
                        // read back in DGV_TestBlocks_DragDrop.
                        int draggedTestblockIndex = DGV_TestBlocks.SelectedRows[0].Index;
                        // Proceed with the drag and drop, passing in the list item.
                        if (e.RowIndex >= 0 && e.RowIndex != draggedTestblockIndex)
                        {
                            // The drag starts only once the pointer is over another data row. It
                            // allows only Move, which DGV_TestBlocks_DragEnter then copies into
                            // the effect.
                            DGV_TestBlocks.DoDragDrop(draggedTestblockIndex, DragDropEffects.Move);
                        }
                    }
                }
                else
                {
                    // Moving without the left button clears the rectangle, so a later left-button
                    // move cannot start a drag from an old rectangle.
                    _dragBoxFromMouseDown = Rectangle.Empty;
                }
            }
        }
    }
}
