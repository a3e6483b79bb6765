using System;
using System.Linq;
using Intel.PeTS.TDK;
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
        private static ITestCase First => TestCaseManager.Instance.TestCases[0];

        /// <summary>A step of the waiting package: its test "Abort" (0) or "Pause" (1).</summary>
        private static ILogicTestBlock Step(int test, int step) => TestCaseManager.Instance.TestCases[test].TestBlocks[step];

        private static bool Enabled(string button) => Get<Button>(button).Enabled;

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

        /// <summary>
        /// Pause takes effect when the waiting step ends: the run holds before the card read, the
        /// step time stops and Run resumes it to the end.
        /// </summary>
        [Fact]
        public void PausedRunHoldsAfterTheStepAndResumes()
        {
            DateTime paused = DateTime.MaxValue;
            Run(Package("WaitSteps.pkg"),
                () =>
                {
                    if (TestGrid.RowCount != 2)
                    {
                        return false;
                    }
                    TestGrid.ClearSelection();
                    TestGrid.Rows[0].Selected = true;
                    return Click("toolStripUnselect");
                },
                () => Click("btnRun"),
                () => Step(1, 0).CurrentStatus == Status.INPROGRESS && Click("btnPause"),
                () =>
                {
                    if (paused == DateTime.MaxValue && Enabled("btnRun"))
                    {
                        paused = DateTime.Now;
                    }
                    return paused != DateTime.MaxValue && DateTime.Now > paused.AddSeconds(1);
                },
                () =>
                {
                    Assert.True(Get<bool>("_isPause"));
                    Assert.True(Enabled("btnAbort"));
                    Assert.NotEqual(Status.COMPLETED, Step(1, 1).CurrentStatus);
                    return Click("btnRun");
                },
                () => CloseMessage(text => Assert.Equal("Test Completed", text)),
                () =>
                {
                    Assert.Equal(Status.COMPLETED, Step(1, 1).CurrentStatus);
                    Assert.Equal(Status.NotRunning, Get<Status>("_runningState"));
                    return true;
                });
        }

        /// <summary>
        /// Stop, once the step waits its twenty seconds, cuts the wait short; the next steps do not
        /// run and the window is idle again.
        /// </summary>
        [Fact]
        public void AbortEndsTheWaitingStepAndTheRun()
        {
            DateTime started = DateTime.MaxValue;
            Run(Package("WaitSteps.pkg"),
                () => TestGrid.RowCount == 2 && Click("btnRun"),
                () =>
                {
                    started = DateTime.Now;
                    return Step(0, 0).CurrentStatus == Status.INPROGRESS;
                },
                () => DateTime.Now > started.AddSeconds(2) && Click("btnAbort"),
                () => Enabled("btnRun"),
                () =>
                {
                    Assert.True(DateTime.Now < started.AddSeconds(10), "the run waited out the step");
                    Assert.Equal(Status.Aborted, TestCaseManager.Instance.TestCases[0].CurrentStatus);
                    Assert.NotEqual(Status.COMPLETED, Step(0, 1).CurrentStatus);
                    Assert.NotEqual(Status.COMPLETED, Step(1, 1).CurrentStatus);
                    Assert.Equal(Status.NotRunning, Get<Status>("_runningState"));
                    Assert.False(Enabled("btnAbort"));
                    return true;
                });
        }
    }
}
