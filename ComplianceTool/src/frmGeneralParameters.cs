using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using AMT_SW_GUI;
using Utils;

namespace ComplianceTool
{
    /// <summary>
    /// The general parameters (GeneralParameters.xml beside the program): section, name, value,
    /// unit and description. In edit mode the values can be changed; OK writes them back to the file.
    /// </summary>
    public class frmGeneralParameters : BaseForm
    {
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public frmGeneralParameters(MainDesign mainDesign, bool editMode)
        {
            Text = "General Parameters";
            Size = new Size(760, 480);
            StartPosition = FormStartPosition.CenterParent;
            foreach (string column in new[] { "Section", "Name", "Value", "Unit", "Description" })
            {
                _grid.Columns.Add(column, column);
                _grid.Columns[column].ReadOnly = column != "Value" || !editMode;
            }
            foreach (GeneralParameter parameter in GeneralParameters.Instance)
            {
                _grid.Rows.Add(parameter.Section, parameter.Name, parameter.Value, parameter.Unit, parameter.Description);
            }
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", Enabled = editMode };
            ok.Click += (s, e) => { Save(); DialogResult = DialogResult.OK; Close(); };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_grid);
            Controls.Add(buttons);
        }

        private void Save()
        {
            for (int i = 0; i < _grid.Rows.Count; i++)
            {
                GeneralParameters.Instance[i].Value = Convert.ToString(_grid.Rows[i].Cells["Value"].Value);
            }
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GeneralParameters.FileName);
            using (var writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(GeneralParameters), new XmlRootAttribute("GeneralParameters")).Serialize(writer, GeneralParameters.Instance);
            }
        }
    }
}
