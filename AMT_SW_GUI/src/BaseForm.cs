using System.Drawing;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// The common base of the program's dialogs: a plain form with the program's colours and font.
    /// </summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
            BackColor = Color.FromArgb(250, 249, 249);
            Font = new Font("Microsoft Sans Serif", 8.25F);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
