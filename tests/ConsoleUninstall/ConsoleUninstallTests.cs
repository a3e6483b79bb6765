using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tests.Installers
{
    // An installed console: the uninstaller assembly sits in the install folder (the folder it cleans),
    // next to the program, its extensions and the logs.
    public sealed class InstalledConsole : IDisposable
    {
        public readonly string Folder = InstallerRun.NewFolder();
        public readonly List<string> Captions = new List<string>();

        public InstalledConsole(string uninstallerAssembly)
        {
            File.Copy(Path.Combine(InstallerRun.Bin, uninstallerAssembly), Path.Combine(Folder, uninstallerAssembly));
            File.WriteAllText(Path.Combine(Folder, "IntelPlatformEnablementTestSuite.exe"), "exe");
            Directory.CreateDirectory(Path.Combine(Folder, "Extensions", "uninstall"));
            Directory.CreateDirectory(Path.Combine(Folder, "Logs"));
            File.WriteAllText(Path.Combine(Folder, "Logs", "run.log"), "log");
        }

        // Uninstalls, answering the question whether to delete the logs.
        public int Uninstall(string uninstallerAssembly, bool deleteLogs)
        {
            return InstallerRun.Run(Captions, c => c == "PETS" ? (deleteLogs ? DialogResult.Yes : DialogResult.No) : DialogResult.OK,
                "/u", Path.Combine(Folder, uninstallerAssembly));
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }

    [Collection("Installers")]
    public class ConsoleUninstallTests
    {
        // Asked whether to delete the logs and answered no: everything else goes, the logs stay.
        internal static void UninstallKeepingLogs(string uninstallerAssembly)
        {
            using (var console = new InstalledConsole(uninstallerAssembly))
            {
                Assert.Equal(0, console.Uninstall(uninstallerAssembly, deleteLogs: false));

                Assert.Equal(new[] { "PETS", "Uninstallation Complete" }, console.Captions);
                Assert.Equal(new[] { Path.Combine(console.Folder, "Logs") }, Directory.GetDirectories(console.Folder));
                Assert.Empty(Directory.GetFiles(console.Folder));
                Assert.True(File.Exists(Path.Combine(console.Folder, "Logs", "run.log")));
            }
        }

        [Fact]
        public void UninstallCleansFolderKeepingLogsWhenAsked()
        {
            UninstallKeepingLogs("ConsoleUninstall.dll");
        }

        [Fact]
        public void UninstallDeletesLogsWhenAnsweredYes()
        {
            using (var console = new InstalledConsole("ConsoleUninstall.dll"))
            {
                Assert.Equal(0, console.Uninstall("ConsoleUninstall.dll", deleteLogs: true));

                Assert.Empty(Directory.GetDirectories(console.Folder));
                Assert.Empty(Directory.GetFiles(console.Folder));
            }
        }
    }
}
