using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static Tests.MainWindow.WindowDriver;

namespace Tests.MainWindow
{
    /// <summary>A step added from the steps kit in edit mode, saved, and run from the reopened package.</summary>
    public class KitStepTests
    {
        [Fact]
        public void StepAddedFromTheKitIsSavedSelectedAndRunsFromTheReopenedPackage()
        {
            string package = Package("UfsLuns.pkg");
            string reopened = Package("UfsLuns.pkg");
            Run(package, new Func<bool>[]
            {
                () => TestGrid.RowCount == 1 && Click("editPackageToolStripMenuItem"),
                () =>
                {
                    TestGrid.Rows[0].Selected = true;
                    EditingTests.DropStep("PIGeneral.Test");
                    return true;
                }
            }.Concat(SaveAndCopy(package, reopened)).ToArray());
            XElement step = XDocument.Load(reopened).Descendants("Testblock").Last();
            Assert.Equal("Test", (string)step.Attribute("name"));
            Assert.Null(step.Attribute("runTest"));

            var ended = new List<string>();
            RunWith(reopened, (s, e) => ended.Add(e.Step.Name));
            Assert.Equal("Test", ended.Last());
        }
    }
}
