using System.ComponentModel;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A radio button in the program's style.
    /// </summary>
    public class AMT_RadioButton : RadioButton
    {
        public AMT_RadioButton()
        {
        }

        public AMT_RadioButton(IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
