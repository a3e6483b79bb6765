using System.ComponentModel;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// The main menu strip of the program's window.
    /// </summary>
    public class Component_Menu_Item : MenuStrip
    {
        public Component_Menu_Item()
        {
        }

        public Component_Menu_Item(IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
