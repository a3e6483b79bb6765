using System;
using System.Linq;
using System.Windows.Forms;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using Xunit;
using static Tests.MainWindow.WindowDriver;

namespace Tests.MainWindow
{
    /// <summary>What the grids show of a run from the window's Run button.</summary>
    public class RunResultTests
    {
        /// <summary>
        /// The UFS LUNs test (its third step skipped by its condition): as the test ends, each step's
        /// row shows its result, the step after the skipped one too, and the test's row then shows
        /// Passed, as Run Multiple does for the package.
        /// </summary>
        [Fact]
        public void EachStepsResultAndThePassedTestAreShown()
        {
            string[] stepsAtTestEnd = null;
            object testStatus = null;
            Action<object, TestEndEventArgs> onTestEnd = (s, e) => stepsAtTestEnd = StepGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["TestBlockStatus"].Value).ToArray();
            TestCaseManager.Instance.EventUtils.TestEnd += onTestEnd;
            try
            {
                Run(Package("UfsLuns.pkg"),
                    () => TestGrid.RowCount == 1 && Click("btnRun"),
                    () => CloseMessage(text => Assert.Equal("Test Completed", text)),
                    () => (testStatus = TestGrid.Rows[0].Cells["TestCaseStatus"].Value) != null);
            }
            finally
            {
                TestCaseManager.Instance.EventUtils.TestEnd -= onTestEnd;
            }
            Assert.Equal(new[] { "Pass", "Pass", "SKIPPED", "Pass" }, stepsAtTestEnd);
            Assert.Equal("Passed", testStatus);
        }
    }
}
