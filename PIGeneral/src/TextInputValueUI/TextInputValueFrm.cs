using System;
using System.Windows.Forms;
using Utils.GlobalParameter;

namespace PIGeneral.TextInputValueUI
{
    /// <summary>
    /// Asks the user for the expected value of a global parameter (TextInputValueFromUI step).
    /// OK is enabled once the text fits the value type (a TimeInMS value must be a whole number).
    /// </summary>
    public class TextInputValueFrm : Form
    {
        private readonly ParameterValueTypes _type;
        private readonly TextBox _valueBox = new TextBox();
        private readonly Button _okButton = new Button();

        public string GlobalParameterExpectedValue { get; private set; }

        public TextInputValueFrm(string message, ParameterValueTypes type)
        {
            _type = type;
            Text = "Text Input Value";
            Width = 420;
            Height = 170;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;

            Label messageLabel = new Label { Text = message, Left = 10, Top = 10, Width = 390, Height = 40 };
            _valueBox.SetBounds(10, 55, 390, 20);
            _valueBox.TextChanged += (s, e) => _okButton.Enabled = IsValid(_valueBox.Text);
            _okButton.Text = "OK";
            _okButton.SetBounds(325, 90, 75, 25);
            _okButton.Enabled = false;
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Click += (s, e) => GlobalParameterExpectedValue = _valueBox.Text;

            Controls.Add(messageLabel);
            Controls.Add(_valueBox);
            Controls.Add(_okButton);
            AcceptButton = _okButton;
        }

        private bool IsValid(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;
            long ms;
            return _type != ParameterValueTypes.TimeInMS || long.TryParse(text.Trim(), out ms);
        }
    }
}
