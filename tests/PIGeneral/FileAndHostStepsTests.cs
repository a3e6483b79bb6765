using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's file, XML and share steps (shares through the WMI stand-in), and its registry,
    /// OS language, OS version, service, driver and boot-time checks (services of the ServiceController
    /// stand-in, devices, their memory ranges and boot time of the WMI stand-in), in packages run through TestCaseManager.
    /// </summary>
    [Collection("ConfigRepository")]
    public class FileAndHostStepsTests
    {
        [Fact]
        public void SettingsFileIsCopiedChangedReadFoundAndDeleted()
        {
            const string dir = "/tmp/pigeneral-files";
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir + "/src");
            File.WriteAllText(dir + "/src/settings.xml", "<Config><Settings><Timeout value=\"10\" /></Settings></Config>");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi.ini"), dir + "/wmi.ini");
            Environment.SetEnvironmentVariable("WMI_STATE", dir + "/wmi.ini");
            try
            {
                var steps = PackageRun.Run("FileSteps.pkg");

                for (int i = 0; i < 8; i++)
                    Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
                Assert.False(File.Exists(dir + "/dst/settings.xml"));
                Assert.False(steps[8].IsPass, "value read from a deleted file");
                for (int i = 9; i < 12; i++)
                    Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
                var shares = new ManagementClass("Win32_Share").GetInstances().Cast<ManagementBaseObject>().ToList();
                Assert.Single(shares, s => (string)s["Name"] == "PIGeneralTests" && Directory.Exists((string)s["Path"]) && ((string)s["Path"]).EndsWith("pigeneral-share"));
                Assert.Single(shares, s => (string)s["Name"] == "PIGeneralLogs" && Directory.Exists((string)s["Path"]));
                foreach (var share in shares.Where(s => ((string)s["Name"]).StartsWith("PIGeneral")))
                    Directory.Delete((string)share["Path"], true);
            }
            finally
            {
                Environment.SetEnvironmentVariable("WMI_STATE", null);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RegistryValueIsSetAndReadBackTheLanguageIsSupportedAndServicesRun()
        {
            CultureInfo saved = CultureInfo.DefaultThreadCurrentUICulture, current = CultureInfo.CurrentUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            try
            {
                var steps = PackageRun.Run("HostSteps.pkg");

                for (int i = 0; i < 4; i++)
                    Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
                Assert.False(steps[4].IsPass, "a missing registry value");
                Assert.False(steps[5].IsPass, "a Linux kernel taken for a supported Windows");
                Assert.Contains("Version: " + Environment.OSVersion.Version, PackageRun.Log(steps[5]));
                Assert.Contains("The supported versions are: Windows 10", PackageRun.Log(steps[5]));
                for (int i = 6; i < 9; i++)
                    Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
                Assert.False(steps[9].IsPass, "a service that is not installed");
                Assert.True(steps[10].IsPass, PackageRun.Log(steps[10]));
                Assert.False(steps[11].IsPass, "a device the machine lacks");
                Assert.True(steps[12].IsPass, PackageRun.Log(steps[12]));
                Assert.False(steps[13].IsPass, "a reset seen where the boot time did not change");
                Assert.Contains("Time difference betweeen boot times: 0 Sec", PackageRun.Log(steps[13]));
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentUICulture = saved;
                CultureInfo.CurrentUICulture = current;
            }
        }

        [Fact]
        public void MemoryRangeIsThatOfTheDeviceNamed()
        {
            var steps = PackageRun.Run("MemoryRange.pkg");

            Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
            Assert.Contains("Memory range for 'Active Management Technology - SOL' is: 0xFE5E2000-0xFE5E2FFF", PackageRun.Log(steps[0]));
            Assert.True(steps[1].IsPass, PackageRun.Log(steps[1]));
            Assert.Contains("Can't fined memory range for: Iris(R) Xe Graphics", PackageRun.Log(steps[1]));
        }
    }
}
