using System.Drawing;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// Shows the program's message boxes: a small dialog with the program's icon, a kind icon,
    /// the text and the buttons asked for. Each call returns the button the user pressed.
    /// </summary>
    public static class MessageManager
    {
        private static Icon _appIcon;

        /// <summary>Sets the icon every message box shows in its title bar.</summary>
        public static void InitMessageManager(Icon appIcon)
        {
            _appIcon = appIcon;
        }

        public static DialogResult ShowMessage(string text, string caption, IWin32Window owner = null)
        {
            return Show(text, caption, MessageBoxButtons.OK, SystemIcons.Information, owner);
        }

        public static DialogResult ShowErrorMessage(string text, string caption, IWin32Window owner = null)
        {
            return Show(text, caption, MessageBoxButtons.OK, SystemIcons.Error, owner);
        }

        public static DialogResult ShowWarningMessage(string text, string caption, MessageBoxButtons buttons, IWin32Window owner = null)
        {
            return Show(text, caption, buttons, SystemIcons.Warning, owner);
        }

        public static DialogResult ShowQuestionMessage(string text, string caption, IWin32Window owner = null)
        {
            return Show(text, caption, MessageBoxButtons.YesNo, SystemIcons.Question, owner);
        }

        private static DialogResult Show(string text, string caption, MessageBoxButtons buttons, Icon kind, IWin32Window owner)
        {
            using (Form box = new BaseForm())
            {
                box.Text = caption ?? string.Empty;
                box.FormBorderStyle = FormBorderStyle.FixedDialog;
                box.MinimizeBox = box.MaximizeBox = false;
                box.ShowInTaskbar = owner == null;
                box.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                if (_appIcon != null)
                {
                    box.Icon = _appIcon;
                }
                var picture = new PictureBox { Image = kind.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) };
                var label = new Label { Text = text ?? string.Empty, Location = new Point(56, 12), AutoSize = true, MaximumSize = new Size(420, 0) };
                var buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(6) };
                box.Controls.Add(picture);
                box.Controls.Add(label);
                box.Controls.Add(buttonsPanel);
                DialogResult[] results = ButtonsOf(buttons);
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    var button = new AMT_OuterButton { Text = results[i].ToString(), DialogResult = results[i] };
                    buttonsPanel.Controls.Add(button);
                    if (i == 0)
                    {
                        box.AcceptButton = button;
                    }
                }
                box.CancelButton = (IButtonControl)buttonsPanel.Controls[0];
                Size labelSize = label.GetPreferredSize(new Size(420, 0));
                box.ClientSize = new Size(System.Math.Max(labelSize.Width + 80, 90 * results.Length + 20),
                    System.Math.Max(labelSize.Height, 32) + 24 + buttonsPanel.Height);
                return owner == null ? box.ShowDialog() : box.ShowDialog(owner);
            }
        }

        private static DialogResult[] ButtonsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
