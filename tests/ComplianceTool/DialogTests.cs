using System.Linq;
using System.Windows.Forms;
using ComplianceTool;
using TestCasesLib;
using Utils.GlobalParameter;
using Xunit;
using static Tests.MainWindow.WindowDriver;

namespace Tests.MainWindow
{
    /// <summary>
    /// The package parameters dialog, and the SUT editor opened from the SUT menu.
    /// </summary>
    public class DialogTests
    {
        [Fact]
        public void PackageParameterIsChangedInItsDialog()
        {
            Run(Package("UfsLuns.pkg"),
                () => TestGrid.RowCount == 1 && Click("toolStripMenuItemPackageParam"),
                () =>
                {
                    PackageParameters dialog = Dialog<PackageParameters>();
                    if (dialog == null)
                    {
                        return false;
                    }
                    DataGridView grid = Find<DataGridView>(dialog, "amT_DataGridView1");
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ColumnPara"].Value == "LunId");
                    Assert.Equal("1", row.Cells["ColumnVal"].Value);
                    row.Cells["ColumnVal"].Value = "0";
                    Find<Button>(dialog, "ButtonOK").PerformClick();
                    return true;
                },
                () =>
                {
                    Assert.Equal("0", GlobalParameterManager.Instance.GetGlobalParameter("LunId"));
                    Assert.True(Get<bool>("_packageHasChanges"));
                    return true;
                });
        }

        [Fact]
        public void SutMenuOpensTheEditorOnTheSelectedSut()
        {
            Run(Package("UfsLuns.pkg"),
                () => TestGrid.RowCount == 1 && Click("toolStripSutManageItem"),
                () =>
                {
                    var editor = Dialog<ConfigLayout.UI.ConfigTabs>();
                    if (editor == null)
                    {
                        return false;
                    }
                    Assert.Contains("ConfigTestSut", Get<Label>("labelSut").Text);
                    editor.ChangedValues = false;
                    editor.Close();
                    return true;
                },
                // The window sets the SUT's power box up again after the editor; the test ends once it is done.
                () => Application.OpenForms.Cast<Form>().All(f => f == Window || !f.Visible));
        }
    }
}
