using System;
using System.Windows.Forms;

namespace PIRedirection.UserConsentCode
{
    /// <summary>
    /// Asks the operator for the user consent code shown on the SUT's screen; code holds what was
    /// entered when OK was pressed, and stays empty when the dialog is closed otherwise.
    /// </summary>
    public class UserConsentCodeForm : Form
    {
        public string code = string.Empty;

        private readonly TextBox codeTextBox;

        public UserConsentCodeForm()
        {
            Text = "User Consent";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(300, 124);
            var label = new Label { Name = "codeLabel", Text = "Enter the user consent code displayed on the SUT:", Left = 12, Top = 12, Width = 276, Height = 30 };
            codeTextBox = new TextBox { Name = "codeTextBox", Left = 12, Top = 52, Width = 276, MaxLength = 6 };
            var okButton = new Button { Name = "okButton", Text = "OK", Left = 132, Top = 86, DialogResult = DialogResult.OK };
            var cancelButton = new Button { Name = "cancelButton", Text = "Cancel", Left = 213, Top = 86, DialogResult = DialogResult.Cancel };
            okButton.Click += (sender, e) => code = codeTextBox.Text.Trim();
            Controls.AddRange(new Control[] { label, codeTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }
    }
}
