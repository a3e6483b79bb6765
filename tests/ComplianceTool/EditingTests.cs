using System.Linq;
using System.Reflection;
using PackagesManagerLib;
using System.Windows.Forms;
using ComplianceTool;
using TestCasesLib;
using Xunit;
using static Tests.MainWindow.WindowDriver;

namespace Tests.MainWindow
{
    /// <summary>
    /// Editing a package in the window: Package > Edit, then the test cases' context menu
    /// (new, properties, clone, move, delete) and the steps kit; the manager holds what the grid shows.
    /// </summary>
    public class EditingTests
    {
        private static bool Properties(string name, string description)
        {
            TestCasePropertiesFrm form = Dialog<TestCasePropertiesFrm>();
            if (form == null)
            {
                return false;
            }
            Find<TextBox>(form, "textBoxName").Text = name;
            Find<TextBox>(form, "textBoxDesc").Text = description;
            Find<Button>(form, "btnOK").PerformClick();
            return true;
        }

        private static string[] Names => TestCaseManager.Instance.TestCases.Select(t => t.Name).ToArray();

        private static string[] Rows => TestGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["TestCaseName"].Value).ToArray();

        /// <summary>Drops a step of the steps kit ("TestSet.Step") below the last step, as dragging it from the kit does.</summary>
        internal static void DropStep(string fullName)
        {
            var drop = new DragEventArgs(new DataObject(typeof(string).FullName, fullName), 0, -10000, -10000, DragDropEffects.Copy, DragDropEffects.Copy);
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(StepGrid, new object[] { drop });
        }

        private static Intel.PeTS.TDK.ITestCase First => TestCaseManager.Instance.TestCases[0];

        [Fact]
        public void StepIsAddedFromTheKit()
        {
            Run(Package("UfsLuns.pkg"),
                () => TestGrid.RowCount == 1 && Click("editPackageToolStripMenuItem"),
                () =>
                {
                    int steps = First.TestBlocks.Length;
                    TestGrid.Rows[0].Selected = true;
                    DropStep("PIGeneral.Test");
                    Assert.Equal(steps + 1, First.TestBlocks.Length);
                    Assert.Equal("Test", First.TestBlocks[steps].Name);
                    Assert.Equal(steps + 1, StepGrid.RowCount);
                    Assert.True(Get<bool>("_packageHasChanges"));
                    return true;
                });
        }

        [Fact]
        public void TestsAndStepsAreSelectedAndTheirFailureBehaviourChosen()
        {
            Run(Package("UfsLuns.pkg"),
                () =>
                {
                    if (TestGrid.RowCount != 1)
                    {
                        return false;
                    }
                    TestGrid.Rows[0].Selected = true;
                    return Click("toolStripUnselect");
                },
                () =>
                {
                    Assert.False(First.RunTest);
                    return Click("toolStripSelect");
                },
                () =>
                {
                    Assert.True(First.RunTest);
                    StepGrid.ClearSelection();
                    StepGrid.Rows[1].Selected = true;
                    return Click("toolStripUnselectStep");
                },
                () =>
                {
                    Assert.Equal(new[] { true, false }, First.TestBlocks.Take(2).Select(b => b.RunTest).ToArray());
                    return Click("toolStripSelectStep");
                },
                () =>
                {
                    Assert.True(First.TestBlocks[1].RunTest);
                    return Click("goToNextTestToolStripMenuItem");
                },
                () =>
                {
                    Assert.Equal(TestItemFailureBehavior.NextTest, TestCaseManager.Instance.PacakgeFailureBehavior);
                    Assert.True(Get<ToolStripMenuItem>("goToNextTestToolStripMenuItem").Checked);
                    Assert.False(Get<ToolStripMenuItem>("abortToolStripMenuItem").Checked);
                    return Click("stopToolStripMenuItem");
                },
                () =>
                {
                    Assert.Equal(TestItemFailureBehavior.Stop, First.FailureBehavior);
                    return true;
                });
        }

        /// <summary>Prerequisites chosen with the edit button and then cancelled leave the test case as it was.</summary>
        [Fact]
        public void CancelledPropertiesLeaveThePrerequisites()
        {
            TestCasePropertiesFrm form = null;
            Run(Package("UfsLuns.pkg"),
                () => TestGrid.RowCount == 1 && Click("editPackageToolStripMenuItem"),
                () =>
                {
                    Set("_contextMenuTCRowIndex", 0);
                    return Click("toolStripProperties");
                },
                () =>
                {
                    form = Dialog<TestCasePropertiesFrm>();
                    if (form == null)
                    {
                        return false;
                    }
                    form.BeginInvoke(new System.Action(() => Find<Button>(form, "btnPrerequisites").PerformClick()));
                    return true;
                },
                () =>
                {
                    ConfigerPrerequisites chooser = Dialog<ConfigerPrerequisites>();
                    if (chooser == null)
                    {
                        return false;
                    }
                    chooser.Controls.OfType<CheckedListBox>().Single().SetItemChecked(0, true);
                    chooser.DialogResult = DialogResult.OK;
                    return true;
                },
                () =>
                {
                    if (Dialog<ConfigerPrerequisites>() != null)
                    {
                        return false;
                    }
                    Find<Button>(form, "btnCancel").PerformClick();
                    return true;
                },
                () =>
                {
                    if (Dialog<TestCasePropertiesFrm>() != null)
                    {
                        return false;
                    }
                    Assert.True(string.IsNullOrEmpty(First.PrerequisitesRaw), First.PrerequisitesRaw);
                    return true;
                });
        }

        [Fact]
        public void TestCasesAreAddedClonedMovedAndDeleted()
        {
            Run(Package("UfsLuns.pkg"),
                () => TestGrid.RowCount == 1 && Click("editPackageToolStripMenuItem"),
                () => Click("toolStripMenuItemNewTest"),
                () => Properties("Second", "added in the window"),
                () => Rows.Length == 2,
                () =>
                {
                    Assert.Equal(new[] { "UFS LUNs", "Second" }, Names);
                    Assert.Equal(Names, Rows);
                    Set("_contextMenuTCRowIndex", 0);
                    return Click("toolStripClone");
                },
                () => Properties("UFS LUNs- Copy", "the clone"),
                () => Rows.Length == 3,
                () =>
                {
                    Assert.Equal(TestCaseManager.Instance.TestCases[0].TestBlocks.Length, TestCaseManager.Instance.TestCases[2].TestBlocks.Length);
                    Set("_contextMenuTCRowIndex", 0);
                    return Click("toolStripMoveDown");
                },
                () =>
                {
                    Assert.Equal(new[] { "Second", "UFS LUNs", "UFS LUNs- Copy" }, Names);
                    Assert.Equal(Names, Rows);
                    TestGrid.ClearSelection();
                    TestGrid.Rows[0].Selected = true;
                    return Click("toolStripDelete");
                },
                () =>
                {
                    Assert.Equal(new[] { "UFS LUNs", "UFS LUNs- Copy" }, Names);
                    Assert.Equal(Names, Rows);
                    return true;
                });
        }
    }
}
