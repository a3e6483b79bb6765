using System;
using System.Windows.Forms;
using TestSetPluginsInterface;
using Utils.Configuration;

namespace ComplianceTool
{
    /// <summary>
    /// The main window's start: the command line (-run/-open -package P -sut S) is read through
    /// AutomatedGui, which the window acts on once shown; a -run shows no error boxes of the local
    /// agent. Wrong arguments print the usage and end the program. The test-set plug-ins (the
    /// steps packages run) are registered from the plug-ins folder, as the command line does.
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
            TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainDesign(AutomatedGui.Action == AutomatedGui.GuiAction.Run));
        }
    }
}
