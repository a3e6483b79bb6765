using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Tests.Installers
{
    // A target folder holding the packages the console's setup drops there, and an Uninstall entry
    // of the console for the commit to find.
    public sealed class ConsoleTarget : IDisposable
    {
        internal const string Title = "Intel(R) Platform Enablement Test Suite";
        internal const string Shortcut = "Intel® Platform Enablement Test Suite.lnk";
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        internal readonly string Root = InstallerRun.NewFolder();
        internal readonly string Target;
        private readonly string _uninstallEntry = UninstallKey + Guid.NewGuid().ToString("B");

        public ConsoleTarget()
        {
            Target = Path.Combine(Root, "target");
            Directory.CreateDirectory(Target);
            InstallerRun.Zip(Path.Combine(Target, "consolefiles.zip"),
                "IntelPlatformEnablementTestSuite.exe", new string('x', 6000),
                "ConfigMe.dll", "me",
                "DefaultSut.xml", "<Sut />");
            InstallerRun.Zip(Path.Combine(Target, "x64.zip"), "native64.dll", "64");
            using (var entry = Registry.LocalMachine.CreateSubKey(_uninstallEntry))
                entry.SetValue("DisplayName", Title);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(_uninstallEntry, false);
            // Not Directory.Delete: under MONO_IOMAP it looks for the start-menu folder at another path.
            Process.Start("rm", "-rf \"" + Root + "\"").WaitForExit();
        }

        // Installs the assembly silently; the files land, the packages and DefaultSut.xml are gone, both
        // shortcuts point at the program, and the Uninstall entry holds the installed size in KB.
        internal void InstallAndCheck(string installerAssembly)
        {
            Assert.Equal(0, InstallerRun.RunProcess(Root, "/target=" + Target, "/SourceDir=" + Path.Combine(Root, "msi"), "/UILevel=2",
                Path.Combine(InstallerRun.Bin, installerAssembly)));

            Assert.True(File.Exists(Path.Combine(Target, "IntelPlatformEnablementTestSuite.exe")));
            Assert.Equal("64", File.ReadAllText(Path.Combine(Target, "Extensions", "x64", "native64.dll")));
            Assert.Equal("64", File.ReadAllText(Path.Combine(Target, "native64.dll")));
            Assert.False(File.Exists(Path.Combine(Target, "consolefiles.zip")));
            Assert.False(File.Exists(Path.Combine(Target, "x64.zip")));
            Assert.False(File.Exists(Path.Combine(Target, "DefaultSut.xml")));

            Assert.Contains("TargetPath=" + Path.Combine(Target, "IntelPlatformEnablementTestSuite.exe"), File.ReadAllLines(Path.Combine(Root, Shortcut)));
            // Listed, not looked up: MONO_IOMAP would look for the start-menu folder at another path.
            Assert.Equal(new[] { Path.Combine(Root, Shortcut), Path.Combine(Root, @"Intel\" + Title, Shortcut) },
                Directory.GetFiles(Root, "*.lnk", SearchOption.AllDirectories).OrderBy(f => f.Length));

            var size = Directory.GetFiles(Target, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) / 1024;
            Assert.NotEqual(0, size);
            using (var entry = Registry.LocalMachine.OpenSubKey(_uninstallEntry))
                Assert.Equal((int)size, entry.GetValue("EstimatedSize"));
        }

    }

    // The console's install and commit (016), run by the installer host.
    [Collection("Installers")]
    public class ConsoleInstallTests
    {
        [Fact]
        public void InstallUnpacksWritesShortcutsAndSize()
        {
            using (var console = new ConsoleTarget())
            {
                console.InstallAndCheck("ConsoleInstall.dll");
                Assert.True(File.Exists(Path.Combine(console.Target, "ConfigMe.dll")));
            }
        }

        [Fact]
        public void FlowManagerConfigIsSwitchedToPlayerAndIsh()
        {
            var folder = InstallerRun.NewFolder();
            var config = Path.Combine(folder, "config.xml");
            File.WriteAllText(config, "<Config><EditModeEnabled>true</EditModeEnabled><Project>NONE</Project></Config>");

            Assert.True(ConsoleInstall.CustomInstaller.DisableFlowManagerEditMode(folder, "config.xml"));

            Assert.Equal("<Config><EditModeEnabled>true</EditModeEnabled><IsPlayerDefault>true</IsPlayerDefault><Project>ISH</Project>" +
                "<UserVariables><KeyValueOfStringString><Key>UseAPS</Key><Value>false</Value></KeyValueOfStringString>" +
                "<KeyValueOfStringString><Key>UseRVP</Key><Value>true</Value></KeyValueOfStringString></UserVariables></Config>",
                File.ReadAllText(config));
            Directory.Delete(folder, true);
        }
    }
}
