using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ComplianceTool
{
    /// <summary>
    /// The console-window calls AutomatedGui.RunEnded makes (kernel32, user32).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll")]
        internal static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool PostMessage(IntPtr hWnd, int msg, Keys wParam, int lParam);
    }
}
