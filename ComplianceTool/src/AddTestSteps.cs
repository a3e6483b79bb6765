using System.Drawing;
using System.Windows.Forms;
using TestSetPluginsInterface;

namespace ComplianceTool
{
    /// <summary>
    /// The steps kit of the edit mode: every step the loaded test sets offer ("TestSet.Step"),
    /// filtered by the text typed above the list; a step is dragged onto the steps grid to add it
    /// to the selected test (a Copy drag of its full name).
    /// </summary>
    public class AddTestSteps : UserControl
    {
        private readonly TextBox _filter = new TextBox { Dock = DockStyle.Top };
        private readonly ListBox _steps = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public AddTestSteps()
        {
            Controls.Add(_steps);
            Controls.Add(_filter);
            _filter.TextChanged += (s, e) => FillSteps();
            _steps.MouseDown += (s, e) =>
            {
                int index = _steps.IndexFromPoint(e.Location);
                if (e.Button == MouseButtons.Left && index >= 0)
                {
                    _steps.DoDragDrop((string)_steps.Items[index], DragDropEffects.Copy);
                }
            };
            VisibleChanged += (s, e) => FillSteps();
        }

        private void FillSteps()
        {
            _steps.Items.Clear();
            foreach (string step in TestSetPluginsManager.Me.GetAllTestBlocks())
            {
                if (step.IndexOf(_filter.Text, System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    _steps.Items.Add(step);
                }
            }
        }
    }
}
