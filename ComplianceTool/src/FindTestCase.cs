using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AMT_SW_GUI;

namespace ComplianceTool
{
    /// <summary>
    /// Finds the packages (*.pkg under the packages folder) holding a test case whose name holds
    /// the text searched for; a found package is opened in the main window (double click).
    /// </summary>
    public class FindTestCase : BaseForm
    {
        private readonly string _packagesFolder;
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Top };
        private readonly ListView _found = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public event InvokeLoadProjectAndUpdateGui LoadSelectedPackageEvent;

        public FindTestCase(string packagesFolder)
        {
            _packagesFolder = packagesFolder;
            Text = "Search Test Cases";
            Size = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            _found.Columns.Add("Test case", 260);
            _found.Columns.Add("Package", 360);
            var search = new Button { Text = "Search", Dock = DockStyle.Top };
            search.Click += (s, e) => Search(_text.Text);
            _found.DoubleClick += (s, e) =>
            {
                if (_found.SelectedItems.Count > 0)
                {
                    LoadSelectedPackageEvent?.Invoke((string)_found.SelectedItems[0].Tag);
                    Close();
                }
            };
            Controls.Add(_found);
            Controls.Add(search);
            Controls.Add(_text);
        }

        /// <summary>Lists each test case of the packages whose name holds the text (any case).</summary>
        public void Search(string text)
        {
            _found.Items.Clear();
            if (!Directory.Exists(_packagesFolder))
            {
                return;
            }
            foreach (string package in Directory.GetFiles(_packagesFolder, "*.pkg", SearchOption.AllDirectories))
            {
                XDocument document;
                try
                {
                    document = XDocument.Load(package);
                }
                catch (System.Xml.XmlException)
                {
                    continue;
                }
                foreach (string name in document.Descendants("Testcase").Select(t => (string)t.Attribute("name")))
                {
                    if (name != null && name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        _found.Items.Add(new ListViewItem(new[] { name, package }) { Tag = package });
                    }
                }
            }
        }
    }
}
