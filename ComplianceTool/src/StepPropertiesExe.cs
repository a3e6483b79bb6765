/*
 * Shows an executable test step's properties in a dialog and asks for a repeat count. The
 * constructor stores the step info and logic block, then Load copies the block's name,
 * description, inverted flag, manual flag and local-agent flag, plus the info's command and
 * arguments, into mostly read-only controls. Closing through OK requires the repeat text to parse
 * as an unsigned integer of at least 1.
 */
using System;
using System.Windows.Forms;

using TestSetPluginsInterface.ExePlugins;
using AMT_SW_GUI;

namespace ComplianceTool
{
    public partial class StepPropertiesExe : BaseForm
    { 
        private ExeTestblockInfo _currentTestBlockinfo;
        private Intel.PeTS.TDK.ILogicTestBlock _currentTestBlock;
        public const string INVALID_REPEAT = "Invalid repeats, \n repeat must be a number \n equal or grater than 1";
        public const string EMPTY_STRING = "";


        public StepPropertiesExe(ExeTestblockInfo tbInfo, Intel.PeTS.TDK.ILogicTestBlock tb)
        {
            InitializeComponent();
            _currentTestBlockinfo = tbInfo;
            _currentTestBlock = tb;
            updateDesign();
        }

        private void amT_InnerButtonCriteria_Click(object sender, EventArgs e)
        {
            try
            {
                // The using block disposes the criteria dialog once its modal ShowDialog returns.
                using (SetSuccessCriteria sCriteriaExe = new SetSuccessCriteria())
                {
                    sCriteriaExe.ShowDialog();
                }
            }
            catch
            {
                MessageManager.ShowErrorMessage("An error occur with the Ciretria Form", "Error");
            }
        }
        private void updateDesign()
        {
            // Ten characters covers the ten digits of UInt32.MaxValue (4294967295); longer values
            // are cut off at entry, and larger ten-digit text still fails the parse.
            textBoxRepeat.MaxLength = 10;
        }

        private void StepPropertiesExe_Load(object sender, EventArgs e)
        {
            updateFormDisplay();
        }

        private void updateFormDisplay()
        {
            textBoxName.Text = _currentTestBlock.Fullname;
            textBoxDesc.Text = _currentTestBlock.Description;
            textBoxExe.Text = _currentTestBlockinfo.Info.Command;
            textBoxCLI.Text = _currentTestBlockinfo.Info.Arguments;
            // The criteria box shows the block's Inverted flag as "True" or "False".
            textBoxCriteria.Text = _currentTestBlock.Inverted ? "True" : "False";
            CheckBoxManual.Checked = _currentTestBlock.Manual;
            CheackBoxLocalagent.Checked = _currentTestBlock.UseLocalAgent;
        }

        // When clicking OK check for legal input before closing the form.
        private void StepPropertiesExe_FormClosing(object sender, FormClosingEventArgs e)
        {            
            // Validation runs only when OK holds focus during a button-driven close, so Cancel
            // skips it; a rejected value clears the box and keeps the form open.
            if (e.CloseReason == CloseReason.None && amT_OuterButtonOK.ContainsFocus && !inputLegal())
            {
                MessageManager.ShowWarningMessage(INVALID_REPEAT,"Warning", MessageBoxButtons.OK);
                textBoxRepeat.Text = EMPTY_STRING;
                e.Cancel = true;
            }
        }

        private bool inputLegal()
        {
            bool ret = false;
            uint u;
            // "0" parses but fails u < 1, while "-3" or "abc" fail the parse, so all three are
            // illegal; "5" passes.
            if (!UInt32.TryParse(textBoxRepeat.Text, out u) || u < 1)
            {
                ret = true;
            }
            return !ret;
        }

        public void UpdateSelectedStep(Intel.PeTS.TDK.ILogicTestBlock tb)
        {
            if (!string.IsNullOrEmpty(textBoxRepeat.Text))
            {
                uint u;
                UInt32.TryParse(textBoxRepeat.Text, out u);
            }

        }
    }
}
