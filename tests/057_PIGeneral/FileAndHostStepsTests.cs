using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's file and XML steps, and its registry, OS language and OS version checks, in
    /// packages run through TestCaseManager.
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

            var steps = PackageRun.Run("FileSteps.pkg");

            for (int i = 0; i < 8; i++)
                Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
            Assert.False(File.Exists(dir + "/dst/settings.xml"));
            Assert.False(steps[8].IsPass, "value read from a deleted file");
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RegistryValueIsSetAndReadBackAndTheLanguageIsSupported()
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
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentUICulture = saved;
                CultureInfo.CurrentUICulture = current;
            }
        }
    }
}
