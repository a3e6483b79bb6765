using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using Intel.PeTS.TDK;
using Utils;

namespace ComplianceTool
{
    /// <summary>
    /// What a step does (its description document, else the step's own description) and the
    /// parameters it takes.
    /// </summary>
    public class TestStepDescription : BaseForm
    {
        public TestStepDescription(string description, List<StepParameter> parameters, ILogicTestBlock testBlock)
        {
            Text = testBlock.Fullname;
            Size = new Size(560, 400);
            string text = string.IsNullOrEmpty(description) ? testBlock.Description : description;
            string parameterLines = string.Join("\r\n", parameters.Select(p => string.Format("{0}: {1}", p.FriendlyName ?? p.Name, p.Description)));
            Controls.Add(new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Text = text + (parameterLines.Length > 0 ? "\r\n\r\nParameters:\r\n" + parameterLines : string.Empty)
            });
        }
    }
}
