using System.Windows.Forms;

namespace InstallerUtils
{
    /// <summary>
    /// Message box shown above every other window (the installer's own window included), so that
    /// a question asked by a custom action is never hidden behind the setup dialog.
    /// </summary>
    public static class TopMostMessageBox
    {
        /// <summary>Title of the installer's main window; the default caption of the boxes.</summary>
        public static string MainWindowTitle { get; set; }

        public static DialogResult Show(string text, string caption = null, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            using (var owner = new Form { TopMost = true, ShowInTaskbar = false, Text = MainWindowTitle })
            {
                return MessageBox.Show(owner, text, caption ?? MainWindowTitle, buttons, icon);
            }
        }
    }
}
