using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using Utils;

namespace ComplianceTool
{
    /// <summary>The parameters a step takes: name, value, type and description.</summary>
    public class StepParametersInfo : BaseForm
    {
        public StepParametersInfo(string stepName, List<StepParameter> parameters)
        {
            Text = stepName + " Parameters";
            Size = new Size(640, 360);
            StartPosition = FormStartPosition.CenterParent;
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            foreach (string column in new[] { "Name", "Value", "Type", "Description" })
            {
                grid.Columns.Add(column, column);
            }
            foreach (StepParameter parameter in parameters)
            {
                grid.Rows.Add(parameter.FriendlyName ?? parameter.Name, parameter.Value, parameter.Type, parameter.Description);
            }
            Controls.Add(grid);
        }
    }
}
