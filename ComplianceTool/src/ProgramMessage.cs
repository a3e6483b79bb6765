using System;
using System.Windows.Forms;
using AMT_SW_GUI;

namespace ComplianceTool
{
    /// <summary>
    /// The window's messages to the user: in an automated run (-run) nobody is there to answer a
    /// box, so the message goes to the console the run was started from; otherwise it is shown in
    /// the program's message box.
    /// </summary>
    public static class ProgramMessage
    {
        public static DialogResult ShowMessage(string text, string caption, IWin32Window owner = null)
        {
            if (AutomatedGui.Action == AutomatedGui.GuiAction.Run)
            {
                Console.WriteLine(caption + ": " + text);
                return DialogResult.OK;
            }
            return MessageManager.ShowMessage(text, caption, owner);
        }

        public static DialogResult ShowErrorMessage(string text, string caption, IWin32Window owner = null)
        {
            if (AutomatedGui.Action == AutomatedGui.GuiAction.Run)
            {
                Console.Error.WriteLine(caption + ": " + text);
                return DialogResult.OK;
            }
            return MessageManager.ShowErrorMessage(text, caption, owner);
        }
    }
}
