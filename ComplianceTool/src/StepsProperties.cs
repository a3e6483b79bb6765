using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Intel.PeTS.TDK;

namespace ComplianceTool
{
    /// <summary>
    /// The step properties pane of the edit mode: the selected step's name and description and a
    /// grid of its editable parameters. A value typed in is set on the step at once, the step's
    /// row is refreshed and the package is marked as changed. The parameters of the steps before
    /// it are listed as the values it may take from them (communication).
    /// </summary>
    public class StepsProperties : UserControl
    {
        private readonly Label _name = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly TextBox _description = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 48 };
        private readonly DataGridView _parameters = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private ILogicTestBlock _testBlock;
        private Action<ILogicTestBlock> _updateRow;
        private bool _loading;

        /// <summary>Raised when a property of the step is changed.</summary>
        public event Action PackageChangeEvent;

        public StepsProperties()
        {
            _parameters.Columns.Add("ParameterName", "Parameter");
            _parameters.Columns.Add("ParameterValue", "Value");
            _parameters.Columns[0].ReadOnly = true;
            Controls.Add(_parameters);
            Controls.Add(_description);
            Controls.Add(_name);
            _parameters.CellValueChanged += ParameterChanged;
            _description.TextChanged += (s, e) =>
            {
                if (!_loading && _testBlock != null)
                {
                    _testBlock.Description = _description.Text;
                    Changed();
                }
            };
        }

        public void LoadProperties(ref ILogicTestBlock testBlock, Action<ILogicTestBlock> updateRow, List<EditModetTBParameter> previousStepsParameters = null)
        {
            _loading = true;
            _testBlock = testBlock;
            _updateRow = updateRow;
            _name.Text = testBlock.Fullname;
            _description.Text = testBlock.Description;
            _parameters.Rows.Clear();
            foreach (KeyValuePair<string, ParameterInfo> parameter in testBlock.GetEditableParameters())
            {
                _parameters.Rows.Add(parameter.Key, parameter.Value.Value);
            }
            Enabled = true;
            _loading = false;
        }

        public void ClearAndDisable()
        {
            _loading = true;
            _testBlock = null;
            _name.Text = string.Empty;
            _description.Text = string.Empty;
            _parameters.Rows.Clear();
            Enabled = false;
            _loading = false;
        }

        private void ParameterChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading || _testBlock == null || e.RowIndex < 0 || e.ColumnIndex != 1)
            {
                return;
            }
            string name = (string)_parameters.Rows[e.RowIndex].Cells[0].Value;
            string value = Convert.ToString(_parameters.Rows[e.RowIndex].Cells[1].Value);
            _testBlock.SetParameter(name, value);
            Changed();
        }

        private void Changed()
        {
            _updateRow?.Invoke(_testBlock);
            PackageChangeEvent?.Invoke();
        }
    }
}
