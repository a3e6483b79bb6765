using System;
using System.Windows.Forms;

namespace ComplianceTool
{
    /// <summary>
    /// The main window's start: the command line (-run/-open -package P -sut S) is read through
    /// AutomatedGui, which the window acts on once shown; a -run shows no error boxes of the local
    /// agent. Wrong arguments print the usage and end the program.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            if (args.Length > 0 && !AutomatedGui.LoadArgs(args))
            {
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainDesign(AutomatedGui.Action == AutomatedGui.GuiAction.Run));
        }
    }
}
