using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using ConfigCore.ConfigEngine;

namespace ComplianceTool.Report
{
    /// <summary>
    /// Fills a pre-work sheet (an Excel workbook) with the test results of a SUT: the workbook,
    /// its sheet (with its test-name and result columns) and the SUT are chosen, and the filled
    /// copy is saved where the user says.
    /// </summary>
    public class GeneratePreWorkSheet : BaseForm
    {
        private readonly TextBox _file = new TextBox { Location = new Point(90, 12), Width = 300, ReadOnly = true };
        private readonly ComboBox _sheets = new ComboBox { Location = new Point(90, 44), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _suts = new ComboBox { Location = new Point(90, 76), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        private PreWorkSheetHelper _helper;

        public GeneratePreWorkSheet()
        {
            Text = "Generate Pre-Work Sheet";
            ClientSize = new Size(480, 150);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = "Workbook", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Sheet", Location = new Point(12, 47), AutoSize = true });
            Controls.Add(new Label { Text = "SUT", Location = new Point(12, 79), AutoSize = true });
            Controls.AddRange(new Control[] { _file, _sheets, _suts });
            var browse = new Button { Text = "...", Location = new Point(400, 10), Width = 40 };
            browse.Click += (s, e) => OpenWorkbook();
            var generate = new Button { Text = "Generate", Location = new Point(365, 112), Width = 90 };
            generate.Click += (s, e) => Generate();
            Controls.AddRange(new Control[] { browse, generate });
            _suts.Items.AddRange(ConfigRepository.Instance.AllEntities.Select(x => (object)x.UniqueName).ToArray());
        }

        private void OpenWorkbook()
        {
            using (var dialog = new OpenFileDialog { Filter = "Excel workbook (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                _file.Text = dialog.FileName;
                _helper = new PreWorkSheetHelper(dialog.FileName);
                _helper.OpenExcel(dialog.FileName);
                _sheets.Items.Clear();
                _sheets.Items.AddRange(_helper.Sheets.Select(x => (object)x.SheetName).ToArray());
            }
        }

        private void Generate()
        {
            if (_helper == null || _sheets.SelectedIndex < 0 || _suts.SelectedItem == null)
            {
                MessageManager.ShowErrorMessage("Choose a workbook, a sheet and a SUT", "Generate Pre-Work Sheet");
                return;
            }
            PreWorkSheetHelper.xlSheet sheet = _helper.Sheets[_sheets.SelectedIndex];
            using (var dialog = new SaveFileDialog { Filter = "Excel workbook (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK
                    && _helper.UpdatePreWorkSheet(_suts.SelectedItem.ToString(), dialog.FileName, _sheets.SelectedIndex, sheet.TNameColumn, sheet.RColumn))
                {
                    Close();
                }
            }
        }
    }
}
