using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ComplianceTool;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using Utils;
using Xunit;
using static Tests.MainWindow.WindowDriver;

namespace Tests.MainWindow
{
    /// <summary>A step's parameter edited in the edit mode's step properties, saved, and run from the reopened package.</summary>
    public class StepPropertiesTests
    {
        [Fact]
        public void StepParameterIsEditedSavedAndRunFromTheReopenedPackage()
        {
            string package = Package("UfsLuns.pkg");
            string reopened = Package("UfsLuns.pkg");
            Run(package,
                () => TestGrid.RowCount == 1 && Click("editPackageToolStripMenuItem"),
                () =>
                {
                    StepGrid.ClearSelection();
                    StepGrid.Rows[1].Selected = true;
                    return Click("toolStripStepProperties");
                },
                () =>
                {
                    DataGridView parameters = Get<StepsProperties>("stepsProperties").Controls.OfType<DataGridView>().Single();
                    DataGridViewRow row = parameters.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "ParamName");
                    Assert.Equal("AllocUnits", row.Cells[1].Value);
                    row.Cells[1].Value = "LogicalBlockSize";
                    Assert.True(Get<bool>("_packageHasChanges"));
                    return Click("toolStripMenuItemSave");
                },
                () => CloseMessage(text => Assert.StartsWith("Do you want to save changes", text), DialogResult.Yes),
                () =>
                {
                    if (Get<bool>("_packageHasChanges"))
                    {
                        return false;
                    }
                    File.Copy(package, reopened, true);
                    return true;
                });
            XElement step = XDocument.Load(reopened).Descendants("Testblock").ElementAt(1);
            Assert.Equal("LogicalBlockSize", step.Descendants("Parameter").Single(p => (string)p.Attribute("name") == "ParamName").Attribute("value").Value);

            string value = null;
            Action<object, StepEndEventArgs> onStepEnd = (s, e) => value = value ?? TestStepCommunicator.Me["ParamValue", "GetLunParamValue"]?.Value;
            TestCaseManager.Instance.EventUtils.StepEnd += onStepEnd;
            try
            {
                Run(reopened,
                    () => TestGrid.RowCount == 1 && Click("btnRun"),
                    () => CloseMessage(text => Assert.Equal("Test Completed", text)));
            }
            finally
            {
                TestCaseManager.Instance.EventUtils.StepEnd -= onStepEnd;
            }
            // LUN 1's LogicalBlockSize (0xC), not its AllocUnits (0x400).
            Assert.Equal("12", value);
        }
    }
}
