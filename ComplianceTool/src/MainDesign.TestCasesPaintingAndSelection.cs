/*
 * Custom-paints the test-case grid and handles clicks, selection and run flags for test cases and
 * their test blocks. The paint handler reads each row's test case through the Guid stored in the
 * row's Tag. It then draws the status, name/description and repeat columns itself, choosing
 * colors, underline and icons from the test case's CurrentStatus, the form's RunningState and the
 * button states. While a test is in progress, a separate picture box is moved over its status
 * cell; the scroll handler hides it and invalidates the status column so the next paint places it
 * again. Selection helpers set RunTest both in the grid's Run cells and on the test case objects,
 * then call RefreshEdit so the grid shows the new values.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using AMT_SW_GUI;

using ComplianceTool.Properties;

using Intel.PeTS.TDK;

using Utils;
using Utils.GlobalParameter;

#endregion

namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        /// <summary>
        /// Paints data rows (RowIndex &gt; -1) for the status, name, description and repeat
        /// columns, and every header cell (RowIndex == -1). Other data columns keep e.Handled false
        /// and get the grid's default painting, which still uses any style changes made here. Any
        /// exception is logged instead of thrown, so a failing cell keeps whatever was drawn before
        /// the throw.
        /// </summary>
        private void DGV_TestCases_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1)
                {
                    // Decorate the TestCase Columns
                    // A row Rows.Add is still filling has no Tag (test id) yet.
                    if (TestCasesLib.TestCaseManager.Instance.CurrentPacakgeFileName == null || DGV_TestCases.Rows[e.RowIndex].Tag == null)
                    {
                        // Returning here leaves e.Handled false, so a row without a package or
                        // without a Guid tag is painted with the grid's default look.
                        return;
                    }
                    // The row Tag holds the test case Guid; the resolved object's status drives
                    // every drawing choice below.
                    ITestCase selectedTestcase = TestCasesLib.TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[e.RowIndex].Tag);

                    if (selectedTestcase == null)
                    {
                        return;
                    }
                    // Skipped Test Cases need to Gray out

                    if (selectedTestcase.CurrentStatus == Status.Skipped)
                    {
                        // These style changes apply to the whole row, not only to the
                        // custom-painted columns, because default painting reads the same
                        // CellStyle; a white selection color makes a selected skipped row look
                        // unselected.
                        e.CellStyle.SelectionBackColor = Color.White;
                        e.CellStyle.BackColor = Color.White;
                        e.CellStyle.SelectionForeColor = Color.Gray;
                        e.CellStyle.ForeColor = Color.Gray;
                        // A read-only row keeps its cells, including the Run checkbox, from
                        // entering edit mode.
                        DGV_TestCases.Rows[e.RowIndex].ReadOnly = true;
                    }

                    if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseStatus.ToString()].Index)
                    {

                        // Handled = true stops the grid from painting the cell afterwards, so
                        // everything visible in the status cell must be drawn in this branch.
                        e.Handled = true;

                        // Default painting is clipped to a 3x3 square at the cell's top-left
                        // corner; the rest of the cell is covered by the fills below.
                        e.Paint(new Rectangle(e.CellBounds.X, e.CellBounds.Y, 3, 3), e.PaintParts);

                        Font f = e.CellStyle.Font;
                        int cellXPosition = e.CellBounds.X + 3;
                        // Text starts 3 px in and is centered vertically with integer division: a
                        // 24 px cell with a 15 px font gives Y = top + 4.
                        int cellYPosition = e.CellBounds.Y + (e.CellBounds.Height - f.Height) / 2;
                        // Blue underlined text is used for passed, aborted and failed results. It
                        // is also used for skipped tests, either when the form is idle with Report
                        // and Run enabled or while a run is in progress with or without log.
                        if (selectedTestcase.CurrentStatus == Status.Passed ||
                            selectedTestcase.CurrentStatus == Status.Aborted ||
                            selectedTestcase.CurrentStatus == Status.Failed ||
                            (selectedTestcase.CurrentStatus == Status.Skipped && // Not running and in skipped state
                            (btnReport.Enabled && btnRun.Enabled && RunningState == Status.NotRunning ||
                            RunningState == Status.INPROGRESS ||
                            RunningState == Status.RunningWithoutLog
                            )))
                        {
                            e.CellStyle.ForeColor = Color.Blue;
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Underline);
                        }

                        // A selected non-skipped row gets the selection color inset by 2 px on
                        // each side, leaving a margin of the old background; skipped rows always
                        // take the unselected branch.
                        if (DGV_TestCases.Rows[e.RowIndex].Selected && (selectedTestcase.CurrentStatus != Status.Skipped))
                        {
                            using (SolidBrush selectionBrush = new SolidBrush(e.CellStyle.SelectionBackColor))
                            {
                                e.Graphics.FillRectangle(selectionBrush, new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 2, e.CellBounds.Width - 4, e.CellBounds.Height - 4));
                            }

                            using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.SelectionForeColor))
                            {
                                // Text X is cell left + 3 + 3 + image width, leaving a slot for
                                // the status icon drawn at cellXPosition; with a 16 px image width
                                // the text starts 22 px from the cell's left edge.
                                e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, fontBrush, cellXPosition + 3 + imageListProgressIcons.ImageSize.Width, cellYPosition);
                            }
                        }
                        else
                        {
                            using (SolidBrush cellBackgroundBrush = new SolidBrush(e.CellStyle.BackColor))
                            {
                                // The full-bounds fill covers the cell edge, so a vertical line is
                                // redrawn on the cell's last pixel column to keep neighbouring
                                // cells separated.
                                e.Graphics.FillRectangle(cellBackgroundBrush, e.CellBounds);
                            }
                            Point[] seperatorLinesPoints = new Point[2];
                            seperatorLinesPoints[0] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y);
                            seperatorLinesPoints[1] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height);
                            using (Pen pen1 = new Pen(DGV_TestBlocks.GridColor))
                            {
                                e.Graphics.DrawLines(pen1, seperatorLinesPoints);
                            }
                            using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.ForeColor))
                            {
                                e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, fontBrush, cellXPosition + 3 + imageListProgressIcons.ImageSize.Width, cellYPosition);
                            }
                        }

                        // Icons come from _icons by index, and the Resources images serve only to
                        // measure height for centering: Y = top + 1 + (cell height - icon height)
                        // / 2.
                        if (selectedTestcase.CurrentStatus == Status.Passed)
                        {
                            // Warning takes priority over IsPass; a Passed status with IsPass
                            // false shows the same icon index (1) as Failed.
                            if (selectedTestcase.isWarning) //  if test cases is passed with warning, display specified icon and stop process it
                            {
                                e.Graphics.DrawImage(_icons[6], cellXPosition, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.w_Icon.Size.Height) / 2);
                            }
                            else if (selectedTestcase.IsPass)
                            {
                                e.Graphics.DrawImage(_icons[0], cellXPosition, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_succeed.Size.Height) / 2);
                            }
                            else
                            {
                                e.Graphics.DrawImage(_icons[1], cellXPosition, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_failed.Size.Height) / 2);
                            }
                        }
                        else if (selectedTestcase.CurrentStatus == Status.Aborted)
                        {
                            e.Graphics.DrawImage(_icons[7], cellXPosition, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_status_stop3.Size.Height) / 2);
                        }
                        else if (selectedTestcase.CurrentStatus == Status.Failed)
                        {
                            e.Graphics.DrawImage(_icons[1], cellXPosition, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_failed.Size.Height) / 2);
                        }
                        else if (selectedTestcase.CurrentStatus == Status.INPROGRESS)
                        {
                            // An in-progress test gets no drawn icon; instead the picture box is
                            // colored to match the row, using the selection color only when the
                            // first selected row is this row.
                            pictureBoxProcessing_Test.BackColor = DGV_TestCases.SelectedRows[0].Index == e.RowIndex ?
                                e.CellStyle.SelectionBackColor : e.CellStyle.BackColor;
                            // Cell Y is in grid coordinates, so the grid's Location.Y is added to
                            // place the box in the parent's coordinates, centered for a 15 px
                            // height.
                            pictureBoxProcessing_Test.Location = new Point(cellXPosition, DGV_TestCases.Location.Y + e.CellBounds.Y + (e.CellBounds.Height - 15) / 2);
                            // The box stays 15 px tall unless that would pass the top of
                            // panelSperator; for example, a box at Y 400 with the separator at 410
                            // gets height 410 - 400 = 10.
                            if (pictureBoxProcessing_Test.Location.Y + pictureBoxProcessing_Test.Height < panelSperator.Location.Y)
                            {
                                pictureBoxProcessing_Test.Height = 15;
                            }
                            else
                            {
                                pictureBoxProcessing_Test.Height = panelSperator.Location.Y - pictureBoxProcessing_Test.Location.Y;
                            }
                            pictureBoxProcessing_Test.Visible = true;
                        }
                    }
                    else if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseName.ToString()].Index ||
                      e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseDescription.ToString()].Index)
                    {
                        // As with the status column, the grid does no further painting here, so
                        // fill, text, separator and icons are all drawn below.
                        e.Handled = true;

                        e.Paint(new Rectangle(e.CellBounds.X, e.CellBounds.Y, 3, 3), e.PaintParts);

                        Font f = e.CellStyle.Font;
                        int cellXPosition = e.CellBounds.X + 3;
                        int cellYPosition = e.CellBounds.Y + (e.CellBounds.Height - f.Height) / 2;


                        // Check if the test case is a manual or automated test case
                        bool isManual = false;
                        // Only the description column looks up the Manual flag; a failed lookup
                        // counts as not manual.
                        if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseDescription.ToString()].Index)
                        {
                            try
                            {
                                isManual = TestCasesLib.TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.Rows[e.RowIndex].Tag).Manual;
                            }
                            catch
                            {
                                isManual = false;
                            }
                            // The description text is always shifted right by 3 + manual icon
                            // width + 3, so the icon slot stays free whether or not an icon is
                            // drawn.
                            cellXPosition += 3 + Resources.icon_manual.Width + 3;
                        }

                        if (DGV_TestCases.Rows[e.RowIndex].Selected && (selectedTestcase.CurrentStatus != Status.Skipped))
                        {
                            using (SolidBrush selectionBrush = new SolidBrush(e.CellStyle.SelectionBackColor))
                            {
                                e.Graphics.FillRectangle(selectionBrush, new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 2, e.CellBounds.Width - 4, e.CellBounds.Height - 2));
                            }

                            using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.SelectionForeColor))
                            {
                                e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, fontBrush, cellXPosition, cellYPosition);
                            }
                        }
                        else
                        {
                            using (SolidBrush cellBackgroundBrush = new SolidBrush(e.CellStyle.BackColor))
                            {
                                e.Graphics.FillRectangle(cellBackgroundBrush, e.CellBounds);
                            }
                            Point[] seperatorLinesPoints = new Point[2];
                            seperatorLinesPoints[0] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y);
                            seperatorLinesPoints[1] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height);
                            using (Pen pen1 = new Pen(DGV_TestBlocks.GridColor))
                            {
                                e.Graphics.DrawLines(pen1, seperatorLinesPoints);
                            }
                            using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.ForeColor))
                            {
                                e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, fontBrush, cellXPosition, cellYPosition);
                            }
                        }

                        //Draw the icon if the test is a manual test
                        if (isManual)
                        {
                            // The manual icon sits at the cell's left edge, and the tooltip gets a
                            // notice line in front of the cell text; tooltips are reset on every
                            // repaint.
                            e.Graphics.DrawImage(_icons[2], e.CellBounds.X + 3, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_manual.Size.Height) / 2);
                            DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "This Test contains manual steps that require user interaction. \n" + e.FormattedValue?.ToString();
                        }
                        // The name column always reaches this branch, because isManual is only set
                        // for the description column.
                        if (!isManual)
                        {
                            DGV_TestCases.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = (string)e.FormattedValue;
                        }

                        // If skipped display some additional information
                        if (selectedTestcase.CurrentStatus == Status.Skipped &&
                          e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseDescription.ToString()].Index)
                        {
                            // A skipped description cell gets _icons[5] at the same spot as the
                            // manual icon, drawn on top of it when both apply.
                            e.Graphics.DrawImage(_icons[5], e.CellBounds.X + 3, e.CellBounds.Y + 1 + (e.CellBounds.Height - Resources.icon_fullyManual.Size.Height) / 2);
                        }
                    }
                    // Repeat cells
                    else if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseRepeat.ToString()].Index)
                    {
                        // Repeat field donmt have the icons
                        e.Handled = true;
                        // Use the Pain method of the DataGridViewCellPaintingEventArgs
                        // object to paint the rest of the cell normally.
                        e.Paint(new Rectangle(e.CellBounds.X, e.CellBounds.Y, 3, 3), e.PaintParts);

                        // The border rectangle is the layout box for the centered repeat text: a
                        // 30x24 cell gives a box at (X+4, Y+4) sized 22x14.
                        Font f = e.CellStyle.Font;
                        Rectangle border = new Rectangle();
                        border.X = e.CellBounds.X + 4;
                        border.Y = e.CellBounds.Y + 4;
                        border.Width = e.CellBounds.Width - 8;
                        border.Height = e.CellBounds.Height - 10;  // changed from 8 to 10, cuts off the drawrectangle graphic too far. 
                                                                   //10 was required to move view without stuttering. 8 always stuttered

                        // this if block is to handle background color drawing for selected vs not-selected
                        if (DGV_TestCases.Rows[e.RowIndex].Selected && (selectedTestcase.CurrentStatus != Status.Skipped))
                        {
                            using (SolidBrush selectionBrush = new SolidBrush(e.CellStyle.SelectionBackColor))
                            {
                                e.Graphics.FillRectangle(selectionBrush,
                                    new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 2,
                                    e.CellBounds.Width - 4, e.CellBounds.Height - 4));
                            }

                            //this if is required since the repeat column only has data visible when running
                            if (e.Value != null)
                            {
                                using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.SelectionForeColor))
                                {
                                    // Center align the text in the cell
                                    StringFormat stringFormat = new StringFormat();
                                    stringFormat.Alignment = StringAlignment.Center;
                                    using (stringFormat)
                                    {
                                        e.Graphics.DrawString(e.Value.ToString(), f, fontBrush, border, stringFormat);
                                    }
                                }
                            }
                        }
                        else
                        {
                            using (SolidBrush cellBackgroundBrush = new SolidBrush(e.CellStyle.BackColor))
                            {
                                e.Graphics.FillRectangle(cellBackgroundBrush, e.CellBounds);
                            }
                            Point[] seperatorLinesPoints = new Point[2];
                            seperatorLinesPoints[0] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y);
                            seperatorLinesPoints[1] = new Point(e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height);
                            using (Pen pen1 = new Pen(DGV_TestBlocks.GridColor))
                            {
                                e.Graphics.DrawLines(pen1, seperatorLinesPoints);
                            }

                            //this if is required since the repeat column only has data visible when running
                            if (e.Value != null)
                            {

                                using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.ForeColor))
                                {
                                    // Center align the text in the cell
                                    StringFormat stringFormat = new StringFormat();
                                    stringFormat.Alignment = StringAlignment.Center;
                                    using (stringFormat)
                                    {
                                        e.Graphics.DrawString(e.Value.ToString(), f, fontBrush, border, stringFormat);
                                    }
                                }
                            }
                        }
                        // This is the outer border around the repeat cells.
                        //this is to negate a bug where repeat borders were randomly disappearing
                        using (Pen pen3 = new Pen(DGV_TestCases.GridColor, 1))
                        {
                            e.Graphics.DrawRectangle(pen3,
                                new Rectangle(e.CellBounds.X + 3, e.CellBounds.Y + 3,
                                e.CellBounds.Width - 8, e.CellBounds.Height - 8));
                        }
                    }
                }
                else if (e.RowIndex == -1)
                {
                    // Header cells are fully custom-drawn; default header painting never runs.
                    e.Handled = true;
                    int cellXPosition = e.CellBounds.X + 3;
                    // Header text is centered vertically by the progress image height rather than
                    // the font height.
                    int cellYPosition = e.CellBounds.Y + (e.CellBounds.Height - imageListProgressIcons.ImageSize.Height) / 2;
                    // The background image is drawn twice the cell's width wide, so it extends
                    // past the cell's right edge.
                    e.Graphics.DrawImage(Resources.table_subheader_center, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width * 2, e.CellBounds.Height);
                    using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.ForeColor))
                    {
                        e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, fontBrush, cellXPosition, cellYPosition);
                    }
                    // The separator image is placed 3 px left of the cell's left edge, on the
                    // boundary with the previous header cell.
                    e.Graphics.DrawImage(Resources.table_header_seperator, e.CellBounds.Left - 3, e.CellBounds.Y);
                }
            }
            catch (System.Exception exp)
            {
                _loggerr.Error(exp.ToString());
            }
        }

        /// <summary>
        /// Column 4 is a fixed position in the test block grid. The clicked row's index selects a
        /// block from the TestBlocks of the test case selected in DGV_TestCases, so block rows must
        /// follow the TestBlocks order.
        /// </summary>
        private void DGV_TestBlocks_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4 && e.RowIndex > -1 && DGV_TestCases.SelectedRows.Count > 0)
            {
                Guid testCasetUuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                ITestCase selectedTestcase = TestCasesLib.TestCaseManager.Instance.GetTestCase(testCasetUuid);
                ILogicTestBlock selectedTestBlock = TestCasesLib.TestCaseManager.Instance.GetTestCase(testCasetUuid)
                .TestBlocks[DGV_TestBlocks.Rows[e.RowIndex].Index];

                if (selectedTestBlock == null)
                {
                    return;
                }

                // Parameters used by the step are keyed by name, which lets general parameters be
                // matched below by their Name.
                Dictionary<string, GlobalParameterManager.GlobalParameterData> parametersInStep =
                GetGlobalAndGeneralParameters(selectedTestBlock);

                GeneralParameters generalParameters = GeneralParameters.Instance;
                int TotalGenParamExists_FlagCount = 0;


                // Counts how many of the step's parameters are general parameters.
                foreach (GeneralParameter genParam in generalParameters)
                {
                    if (parametersInStep.ContainsKey(genParam.Name))
                    {
                        TotalGenParamExists_FlagCount++;
                    }
                }

                // return if only general parameters exist
                if (parametersInStep.Count == TotalGenParamExists_FlagCount)
                    return;

                if (parametersInStep.Count == 0)
                {
                    return;
                }

                if (selectedTestBlock != null)  // Proceed only if selectedTestBlock is not Null
                {
                    // The dialog gets the form, the edit mode, the parameters and the block name;
                    // the package is marked changed only when it closes with OK and reports
                    // changed parameters.
                    using (PackageParameters packageParams = new PackageParameters(this, _editMode, parametersInStep, selectedTestBlock.Name))
                    {
                        if (packageParams.ShowDialog() == DialogResult.OK && packageParams.ParametersChanged)
                        {
                            this.packageHasChanges = true;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the tooltip for the parameters cell whenever the step has any parameters. The
        /// general-only filter of the click handler is not applied here. Errors are shown in a
        /// message box rather than logged.
        /// </summary>
        private void DGV_TestBlocks_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 4 && e.RowIndex > -1 && DGV_TestCases.SelectedRows.Count > 0)
                {
                    Guid testCasetUuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                    ITestCase selectedTestcase = TestCasesLib.TestCaseManager.Instance.GetTestCase(testCasetUuid);
                    ILogicTestBlock selectedTestBlock = TestCasesLib.TestCaseManager.Instance.GetTestCase(testCasetUuid)
                    .TestBlocks[DGV_TestBlocks.Rows[e.RowIndex].Index];

                    if (selectedTestBlock != null && GetGlobalAndGeneralParameters(selectedTestBlock).Count > 0)
                    {
                        DGV_TestBlocks.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "click to view the step parameters";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageManager.ShowErrorMessage(string.Format("Failed . Details:{0}", ex.Message), "Error");
            }
        }
        /// <summary>
        /// The picture box is placed in the parent's coordinates, so after a scroll it no longer
        /// lines up with its cell. It is hidden, and the status column is invalidated so the
        /// in-progress paint branch shows it again at the new position.
        /// </summary>
        private void DGV_TestCases_Scroll(object sender, ScrollEventArgs e)
        {
            pictureBoxProcessing_Test.Visible = false;
            // Same height rule as in painting: 15 px unless that would pass the top of
            // panelSperator.
            if (pictureBoxProcessing_Test.Location.Y + pictureBoxProcessing_Test.Height < panelSperator.Location.Y)
            {
                pictureBoxProcessing_Test.Height = 15;
            }
            else
            {
                pictureBoxProcessing_Test.Height = panelSperator.Location.Y - pictureBoxProcessing_Test.Location.Y;
            }
            DGV_TestCases.InvalidateColumn(DGV_TestCases.Columns[TcColumns.TestCaseStatus.ToString()].Index);
        }

        /// <summary>
        /// For the Run column, focusing the grid and calling CommitEdit pushes the new checkbox
        /// value right away, instead of waiting until the current cell changes.
        /// </summary>
        private void DGV_TestCases_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == DGV_TestCases.Columns[TcColumns.TestCaseRun.ToString()].Index)
            {
                DGV_TestCases.Focus();
                DGV_TestCases.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Block grid rows map by index to the test case's TestBlocks. When the test case's Run
        /// cell is unchecked, every block row shows unchecked regardless of its own RunTest value.
        /// </summary>
        private void UpdateTestStepRunColumn(Guid uuid)
        {
            ITestCase currentTestCase = TestCasesLib.TestCaseManager.Instance.GetTestCase(uuid);

            for (int i = 0; i < DGV_TestBlocks.Rows.Count; i++)
            {
                bool bRun = currentTestCase.TestBlocks[i].RunTest;

                if (!(bool)DGV_TestCases.Rows[getTestRow(currentTestCase)].Cells[TcColumns.TestCaseRun.ToString()].Value)
                {
                    bRun = false;
                    currentTestCase.TestBlocks[i].RunTest = true;
                }

                // saveChange is false only while the cell value is written and is set true again
                // after each row.
                saveChange = false;

                DGV_TestBlocks.Rows[i].Cells[TBColumns.TestBlockRun.ToString()].Value = bRun;
                saveChange = true;
            }
        }

        private void toolStripMenuItemTProperties_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                int index = DGV_TestCases.SelectedRows[0].Index;
                Guid testCaseGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
            }
        }

        /// <summary>
        /// Moves the first selected test case up by passing its row index to TestMoveUp.
        /// </summary>
        private void toolStripMenuItemMoveUp_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                TestMoveUp(DGV_TestCases.SelectedRows[0].Index);
            }
        }

        private void UpdateTestInfoTitle(Guid testCaseUuid)
        {
            ITestCase testCase = TestCasesLib.TestCaseManager.Instance.GetTestCase(testCaseUuid);
            // For a test named Boot with 5 blocks, the header reads "Boot" Test, 5 Test Steps with
            // the name in quotes.
            innerGrid2.ChangeHeaderLabelText(string.Format("\"{0}\" Test, {1} Test Steps", testCase.Name, testCase.TestBlocks.Length));
        }

        /// <summary>
        /// Select all tests in the grid for running
        /// </summary>
        private void SelectAllTests()
        {
            // Checks every row: the Run cell, the test case RunTest flag and every block's RunTest
            // flag. Each row's Tag must hold a Guid for the cast to work.
            foreach (DataGridViewRow testCaseRow in DGV_TestCases.Rows)
            {
                testCaseRow.Cells[TcColumns.TestCaseRun.ToString()].Value = true;
                Guid uuid = (Guid)testCaseRow.Tag;
                TestCasesLib.TestCaseManager.Instance.GetTestCase(uuid).RunTest = true;

                foreach (ILogicTestBlock testBlock in TestCasesLib.TestCaseManager.Instance.GetTestCase(uuid).TestBlocks)
                {
                    if (!testBlock.RunTest)
                    {
                        testBlock.RunTest = true;
                    }
                }
            }
            // RefreshEdit makes a cell that is currently in edit mode show the value just set.
            DGV_TestCases.RefreshEdit();
        }

        /// <summary>
        /// Select all fully automated tests in the grid for running
        /// </summary>
        private void SelectAllAutomatedTests()
        {
            // Everything is cleared first, so afterwards only test cases whose Manual flag is
            // false are checked; their blocks' RunTest flags are not changed here.
            UnSelectAllTests();
            foreach (DataGridViewRow testCaseRow in DGV_TestCases.Rows)
            {
                Guid uuid = (Guid)testCaseRow.Tag;
                if (!TestCasesLib.TestCaseManager.Instance.GetTestCase(uuid).Manual)
                {
                    testCaseRow.Cells[TcColumns.TestCaseRun.ToString()].Value = true;
                    TestCasesLib.TestCaseManager.Instance.GetTestCase(uuid).RunTest = true;
                }
            }
            DGV_TestCases.RefreshEdit();
        }

        /// <summary>
        /// Select the sub tests which are fully automated
        /// </summary>
        private void SelectAllAutomatedSubTests()
        {
            // Works on the first selected test case: clears every block's selection, then selects
            // each subtest that contains no manual block. A null subtest list ends here with all
            // blocks left cleared.
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                UnSelectAllTestBlocks();
                ITestCase currentTestCase = TestCasesLib.TestCaseManager.Instance.GetTestCase((Guid)DGV_TestCases.SelectedRows[0].Tag);

                IEnumerable<TestCasesLib.Subtest> listofSubTests = GetAllSubTests(currentTestCase);
                if (listofSubTests == null) return;
                foreach (var subTestIndex in GetAllFullyAutomatedIndecies(currentTestCase, listofSubTests))
                {
                    SelectSubTest(currentTestCase, subTestIndex);
                }
            }
        }

        /// <summary>
        /// Returns the Subtest objects, not indices, whose block range contains no Manual block.
        /// </summary>
        private IEnumerable<TestCasesLib.Subtest> GetAllFullyAutomatedIndecies(ITestCase selectedTestcase, IEnumerable<TestCasesLib.Subtest> listofSubTests)
        {
            IList<TestCasesLib.Subtest> automatedSubtestIndicies = new List<TestCasesLib.Subtest>();
            bool isAnyManual = false;

            // loop throug the StartIndex -> StopINdex of each subtest
            foreach (TestCasesLib.Subtest subtest in listofSubTests)
            {
                // Check if current subtest has any manual TC
                for (int i = subtest.StartIndex; i < subtest.EndIndex; i++)
                {
                    if (selectedTestcase.TestBlocks[i].Manual)
                    {
                        isAnyManual = true;
                        break;
                    }
                }

                // if no manual then it is the fullyAutomated test case and add it to the list
                if (!isAnyManual)
                {
                    automatedSubtestIndicies.Add(subtest);
                }
                // The flag is reset for each subtest; without it, one manual subtest would exclude
                // every subtest after it.
                isAnyManual = false;
            }
            return automatedSubtestIndicies;
        }
    }
}
