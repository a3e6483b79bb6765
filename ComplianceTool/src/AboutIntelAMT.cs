using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AMT_SW_GUI;

namespace ComplianceTool
{
    /// <summary>The program's name and version.</summary>
    public class AboutIntelAMT : BaseForm
    {
        public AboutIntelAMT()
        {
            Text = "About";
            ClientSize = new Size(360, 110);
            StartPosition = FormStartPosition.CenterParent;
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            Controls.Add(new Label { Text = name.Name + "\nVersion " + name.Version, Location = new Point(16, 16), AutoSize = true });
            Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 72) });
        }
    }
}
