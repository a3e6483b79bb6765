using AMT_SW_GUI;

namespace PETSCustomControls
{
    /// <summary>
    /// The rounded pane of the program's dialogs, under the name the report dialogs use.
    /// </summary>
    public class CustomInnerPane : InnerPane
    {
    }
}
