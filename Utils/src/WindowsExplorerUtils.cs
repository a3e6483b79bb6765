using System.Diagnostics;

namespace Utils
{
    /// <summary>Opens a folder in the desktop's file manager.</summary>
    public static class WindowsExplorerUtils
    {
        public static void OpenWinExplorerFolder(string folder)
        {
            Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
        }
    }
}
