/*
 * Dialog form whose constructor builds its controls, with OK as the accept button and Cancel as
 * the cancel button.
 */
using System;
using AMT_SW_GUI;
using System.Windows.Forms;
namespace ComplianceTool
{
    public partial class SetSuccessCriteria : BaseForm
    {
        public SetSuccessCriteria()
        {
            // Creates every control and hooks up the Load event, so it must run before the form is
            // used.
            InitializeComponent();
        }

        void SetSuccessCriteria_Load(object sender, EventArgs e)
        {
        }
    }
}
