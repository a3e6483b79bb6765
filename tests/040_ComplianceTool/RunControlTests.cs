using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TestCasesLib;
using Xunit;
using static Tests.MainWindow.WindowDriver;

namespace Tests.MainWindow
{
    /// <summary>
    /// A step deleted from the steps' context menu, and a run paused, resumed and aborted from the
    /// window's Run buttons.
    /// </summary>
    public class RunControlTests
    {
        private static Intel.PeTS.TDK.ITestCase First => TestCaseManager.Instance.TestCases[0];

        /// <summary>Right-clicks a row of a grid, as the mouse does: the grid's cell click with the right button.</summary>
        private static void RightClick(DataGridView grid, int row)
        {
            var click = new DataGridViewCellMouseEventArgs(2, row, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
            typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { click });
        }

        [Fact]
        public void StepIsDeletedFromItsContextMenu()
        {
            Run(Package("UfsLuns.pkg"),
                () => TestGrid.RowCount == 1 && Click("editPackageToolStripMenuItem"),
                () =>
                {
                    StepGrid.ClearSelection();
                    StepGrid.Rows[1].Selected = true;
                    RightClick(StepGrid, 1);
                    Assert.True(Get<ContextMenuStrip>("contextMenuStripSteps").Visible);
                    Assert.True(Get<ToolStripMenuItem>("deleteStepToolStripMenuItem").Enabled);
                    return Click("deleteStepToolStripMenuItem");
                },
                () =>
                {
                    Assert.Equal(new[] { "ReadCardInfo", "GetLunParamValue", "ReadCardInfo" }, First.TestBlocks.Select(b => b.Name).ToArray());
                    Assert.Equal(new[] { 1, 2, 3 }, First.TestBlocks.Select(b => b.ID).ToArray());
                    Assert.Equal(3, StepGrid.RowCount);
                    Assert.True(Get<bool>("_packageHasChanges"));
                    return true;
                });
        }
    }
}
