using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests.Installers
{
    // The local agent's install and commit (002) through the installer host. There is no service
    // manager or Windows folder here, so the driver copy, the service registration and the start each
    // report their failure in a box, answered OK.
    [Collection("Installers")]
    public class AgentInstallTests : IDisposable
    {
        private const string Title = "Intel(R) Platform Enablement Test Suite Local Agent";
        private readonly string _target = InstallerRun.NewFolder();
        private readonly string _uninstallEntry = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + Guid.NewGuid().ToString("B");
        private readonly List<string> _captions = new List<string>();

        public AgentInstallTests()
        {
            InstallerRun.Zip(Path.Combine(_target, "agentfiles.zip"),
                "PETSLocalAgent.exe", new string('a', 3000),
                "Extensions/Drivers/iqvw64e.sys", "driver");
            using (var entry = Registry.LocalMachine.CreateSubKey(_uninstallEntry))
                entry.SetValue("DisplayName", Title);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(_uninstallEntry, false);
            if (Directory.Exists(_target))
                Directory.Delete(_target, true);
        }

        private int Install()
        {
            return InstallerRun.Run(_captions, c => DialogResult.OK,
                "/target=" + _target, "/SkipXosa=true", Path.Combine(InstallerRun.Bin, "AgentInstall.dll"));
        }

        [Fact]
        public void InstallStopsAgentUnpacksDisablesFastBootAndWritesSize()
        {
            InstallerRun.Zip(Path.Combine(_target, "x64.zip"), "native64.dll", "64");
            // A running agent of an earlier install (a copy of sleep under the agent's process name).
            var oldAgent = Path.Combine(InstallerRun.NewFolder(), "PETSLocalAgent");
            File.Copy("/bin/sleep", oldAgent);
            var agent = Process.Start(oldAgent, "60");

            try
            {
                Assert.Equal(0, Install());
                Assert.True(agent.WaitForExit(5000));
            }
            finally
            {
                if (!agent.HasExited)
                    agent.Kill();
                Directory.Delete(Path.GetDirectoryName(oldAgent), true);
            }

            Assert.Equal(3, _captions.Count);
            Assert.True(File.Exists(Path.Combine(_target, "PETSLocalAgent.exe")));
            Assert.Equal("64", File.ReadAllText(Path.Combine(_target, "native64.dll")));
            Assert.False(File.Exists(Path.Combine(_target, "agentfiles.zip")));
            Assert.False(File.Exists(Path.Combine(_target, "x64.zip")));

            using (var power = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager\Power"))
            {
                Assert.Equal(RegistryValueKind.DWord, power.GetValueKind("HiberbootEnabled"));
                Assert.Equal(0, power.GetValue("HiberbootEnabled"));
            }
            Assert.Equal(120000, Registry.GetValue(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control", "ServicesPipeTimeout", null));

            var size = Directory.GetFiles(_target, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) / 1024;
            using (var entry = Registry.LocalMachine.OpenSubKey(_uninstallEntry))
                Assert.Equal((int)size, entry.GetValue("EstimatedSize"));
        }

        [Fact]
        public void FailedInstallIsRolledBackByDeletingTheTarget()
        {
            // No x64.zip: the 64-bit step throws.
            Assert.Equal(1, Install());

            Assert.False(Directory.Exists(_target));
        }
    }
}
