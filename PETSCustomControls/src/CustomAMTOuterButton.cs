using System.ComponentModel;
using AMT_SW_GUI;

namespace PETSCustomControls
{
    /// <summary>
    /// The outer button of the program's dialogs, under the name the report dialogs use.
    /// </summary>
    public class CustomAMTOuterButton : AMT_OuterButton
    {
        public CustomAMTOuterButton()
        {
        }

        public CustomAMTOuterButton(IContainer container) : base(container)
        {
        }
    }
}
