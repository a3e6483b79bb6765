using System.ComponentModel;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A check box in the program's style.
    /// </summary>
    public class AMT_CheckBox : CheckBox
    {
        public AMT_CheckBox()
        {
        }

        public AMT_CheckBox(IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
