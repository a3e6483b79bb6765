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
    /// Shows one test case's report (its XML file under the run's report folder) as a tree of its
    /// elements and values; a step can be brought into view and opened.
    /// </summary>
    public class LogTcViewer : BaseForm
    {
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill };

        public Uri TcReportUri { get; }

        public LogTcViewer(string reportPath)
        {
            TcReportUri = new Uri(reportPath, UriKind.RelativeOrAbsolute);
            Text = "Test Case Report - " + Path.GetFileNameWithoutExtension(reportPath);
            Size = new Size(700, 600);
            Controls.Add(_tree);
            LoadReport(reportPath);
        }

        public LogTcViewer(string reportPath, string stepName, int? stepIndex)
            : this(reportPath)
        {
            ScrollAndExpand(reportPath, stepName, stepIndex ?? 0);
        }

        /// <summary>
        /// Reloads the report and opens the step at the one-based position stepIndex (the step's
        /// ID in the report), else the first step of that name (the full name is "plugin.name").
        /// </summary>
        public void ScrollAndExpand(string reportPath, string stepName, int stepIndex)
        {
            LoadReport(reportPath);
            TreeNode[] steps = Flatten(_tree.Nodes).Where(n => n.Text == "TestBlock").ToArray();
            TreeNode node = steps.FirstOrDefault(n => n.Nodes.Cast<TreeNode>().Any(c => c.Text == "ID: " + stepIndex))
                ?? steps.FirstOrDefault(n => n.Nodes.Cast<TreeNode>().Any(c => c.Text == "Name: " + stepName.Substring(stepName.LastIndexOf('.') + 1)));
            if (node == null)
            {
                return;
            }
            node.ExpandAll();
            _tree.SelectedNode = node;
            node.EnsureVisible();
        }

        public void ParentFormClosing(object sender, FormClosingEventArgs e)
        {
            Close();
        }

        private void LoadReport(string reportPath)
        {
            string file = File.Exists(reportPath) ? reportPath : reportPath + ".xml";
            _tree.Nodes.Clear();
            if (!File.Exists(file))
            {
                _tree.Nodes.Add("The test case report is not available: " + file);
                return;
            }
            _tree.Nodes.Add(ToNode(XDocument.Load(file).Root));
            _tree.Nodes[0].Expand();
        }

        private static TreeNode ToNode(XElement element)
        {
            string attributes = string.Join(" ", element.Attributes().Select(a => a.Name.LocalName + "=" + a.Value));
            string text = element.HasElements ? element.Name.LocalName : element.Name.LocalName + ": " + element.Value;
            var node = new TreeNode(attributes.Length > 0 ? text + " (" + attributes + ")" : text);
            foreach (XElement child in element.Elements())
            {
                node.Nodes.Add(ToNode(child));
            }
            return node;
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Flatten(node.Nodes))
                {
                    yield return child;
                }
            }
        }
    }
}
