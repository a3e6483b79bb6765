using System.ComponentModel;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A button placed on a form's outer frame (OK, Cancel, Save).
    /// </summary>
    public class AMT_OuterButton : Button
    {
        public AMT_OuterButton()
        {
        }

        public AMT_OuterButton(IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
