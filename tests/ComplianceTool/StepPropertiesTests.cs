using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ComplianceTool;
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
            Run(package, new Func<bool>[]
            {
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
                    return true;
                }
            }.Concat(SaveAndCopy(package, reopened)).ToArray());
            XElement step = XDocument.Load(reopened).Descendants("Testblock").ElementAt(1);
            Assert.Equal("LogicalBlockSize", step.Descendants("Parameter").Single(p => (string)p.Attribute("name") == "ParamName").Attribute("value").Value);

            string value = null;
            RunWith(reopened, (s, e) => value = value ?? TestStepCommunicator.Me["ParamValue", "GetLunParamValue"]?.Value);
            // LUN 1's LogicalBlockSize (0xC), not its AllocUnits (0x400).
            Assert.Equal("12", value);
        }
    }
}
