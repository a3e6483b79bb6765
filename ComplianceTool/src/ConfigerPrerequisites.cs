using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using Prerequisites.Core;

namespace ComplianceTool
{
    /// <summary>
    /// Chooses a test case's prerequisites among those shown to the user; prerequisites holds the
    /// chosen names, comma separated, in and out.
    /// </summary>
    public class ConfigerPrerequisites : BaseForm
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public string prerequisites;

        public ConfigerPrerequisites()
        {
            Text = "Prerequisites";
            Size = new Size(360, 400);
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(_list);
            Controls.Add(ok);
            Load += (s, e) =>
            {
                string[] chosen = (prerequisites ?? string.Empty).Split(',');
                foreach (var prerequisite in PrerequisitesManager.Instance.GetAllPrerequisites().Where(p => p.DisplayToUser))
                {
                    _list.Items.Add(prerequisite.Name, chosen.Contains(prerequisite.Name));
                }
            };
            FormClosing += (s, e) => prerequisites = string.Join(",", _list.CheckedItems.Cast<string>());
        }
    }
}
