using System.ComponentModel;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A label in the program's style.
    /// </summary>
    public class AMT_Lable : Label
    {
        public AMT_Lable()
        {
        }

        public AMT_Lable(IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
