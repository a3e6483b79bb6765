using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace PICira.AMTForms
{
    /// <summary>
    /// Asks the operator for the SUT's new address (IPv4, or IPv6 when asked for), and whether the
    /// ME address changes with it. OK is enabled once the text is an address of that family.
    /// </summary>
    public class ChangeSUTIP : Form
    {
        private readonly AddressFamily _family;
        private readonly TextBox _addressBox = new TextBox();
        private readonly CheckBox _meAddressBox = new CheckBox();
        private readonly Button _okButton = new Button();

        /// <summary>True when the dialog ended with OK.</summary>
        public bool DialogRsult { get; private set; }

        /// <summary>The address entered.</summary>
        public string SutIP { get; private set; }

        /// <summary>The address entered, when it is the ME's too.</summary>
        public string MEIP => ChangeMEAddress ? SutIP : null;

        public bool ChangeMEAddress
        {
            get { return _meAddressBox.Checked; }
            set { _meAddressBox.Checked = value; }
        }

        public ChangeSUTIP(bool isIPv6 = false)
        {
            _family = isIPv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork;
            Text = "Change SUT IP Address";
            Width = 420;
            Height = 190;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;

            Label messageLabel = new Label { Text = "New " + (isIPv6 ? "IPv6" : "IPv4") + " address:", Left = 10, Top = 10, Width = 390 };
            _addressBox.SetBounds(10, 35, 390, 20);
            _addressBox.TextChanged += (s, e) => _okButton.Enabled = IsValid(_addressBox.Text);
            _meAddressBox.Text = "Change the ME address too";
            _meAddressBox.SetBounds(10, 65, 390, 20);
            _okButton.Text = "OK";
            _okButton.SetBounds(240, 110, 75, 25);
            _okButton.Enabled = false;
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Click += (s, e) =>
            {
                SutIP = _addressBox.Text.Trim();
                DialogRsult = true;
            };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(325, 110, 75, 25);

            Controls.Add(messageLabel);
            Controls.Add(_addressBox);
            Controls.Add(_meAddressBox);
            Controls.Add(_okButton);
            Controls.Add(cancelButton);
            AcceptButton = _okButton;
            CancelButton = cancelButton;
        }

        private bool IsValid(string text)
        {
            IPAddress address;
            return IPAddress.TryParse(text.Trim(), out address) && address.AddressFamily == _family;
        }
    }
}
