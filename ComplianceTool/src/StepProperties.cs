/*
 * Shows a test block's properties in a dialog and checks the repeat count before OK closes it. The
 * constructor that takes a block stores it and limits the repeat box length. The Load handler then
 * copies the block's name, description, Inverted flag, manual flag and local-agent flag into the
 * controls. Closing with OK focused needs repeat text that parses as an unsigned integer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AMT_SW_GUI;
using Intel.PeTS.TDK;

namespace ComplianceTool
{
    public partial class StepProperties : BaseForm
    {
        ILogicTestBlock _currentTestBlock;

        public StepProperties()
        {
            InitializeComponent();
        }

        public StepProperties(ILogicTestBlock tb)
        {
            InitializeComponent();
            _currentTestBlock = tb;
            updateDesign();
        }
       

        private void updateDesign()
        {
            // Ten characters is the digit count of uint.MaxValue (4294967295), the type the repeat
            // text is parsed into.
            textBoxRepeat.MaxLength = 10;
        }

        private void StepProperties_Load(object sender, EventArgs e)
        {
            updateFormDisplay();
        }

        private void updateFormDisplay()
        {
            this.textBoxName.Text = _currentTestBlock.Fullname;
            this.textBoxDesc.Text = _currentTestBlock.Description;
            this.textBoxCriteria.Text = (_currentTestBlock.Inverted ? "True" : "False");
            checkBoxManual.Checked = _currentTestBlock.Manual;
            CheackBoxLocalagent.Checked = _currentTestBlock.UseLocalAgent;
        }

        private void StepProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing through a DialogResult button reports CloseReason.None, and the focus check
            // limits validation to OK, so Cancel skips it.
            if (e.CloseReason == CloseReason.None)
            {
                if (amT_OuterButtonOK.ContainsFocus)
                {
                    if (!inputLegal())
                    {
                        MessageManager.ShowWarningMessage("Invalid repeats, \n repeat must be a number \n equal or grater than 1", "Warning", MessageBoxButtons.OK);
                        this.textBoxRepeat.Text = "";
                        // Cancelling keeps the dialog open with an empty repeat box for the user
                        // to retype.
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// legal check
        /// </summary>
        private bool inputLegal()
        {
            bool hasBlank = false;
            uint number;
            // For example, "5" passes, while "", "-1" and "4294967296" fail to parse.
            if (!uint.TryParse(textBoxRepeat.Text, out number))
            {
                hasBlank = true;
            }
            return !hasBlank;
        }

        public void UpdateSelectedStep(ILogicTestBlock tb)
        {
            if (string.IsNullOrEmpty(this.textBoxRepeat.Text) == false)
            {
                uint value;
                uint.TryParse(this.textBoxRepeat.Text, out value);
            }
        }       
    }
}
