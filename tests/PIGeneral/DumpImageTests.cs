using System;
using System.IO;
using System.Linq;
using System.Text;
using Utils;
using Utils.Configuration;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's flash image steps in a package run through TestCaseManager: the SPI programmer
    /// stand-in (dpcmd) reads a chip file of the test's own into the dumped-images folder (made by
    /// the build, as the program ships it), and the
    /// image tool stand-in (fitc) saves that image as XML and builds a new one from the changed XML.
    /// </summary>
    [Collection("ConfigRepository")]
    public class DumpImageTests
    {
        [Fact]
        public void ChipIsDumpedAndItsImageRebuiltWithAChangedSetting()
        {
            string chip = Path.Combine(Path.GetTempPath(), "pigeneral-chip"), fit = "/tmp/pigeneral-fit";
            byte[] flash = Enumerable.Range(0, 64).Select(i => (byte)(i * 3)).ToArray();
            byte[] content = Encoding.UTF8.GetBytes("Flash Size = 8MB\r\nBoot Guard = Disabled\r\n").Concat(flash).ToArray();
            File.WriteAllBytes(chip, content);
            Directory.CreateDirectory(fit);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fitc.exe"), fit + "/fitc.exe", true);
            var fitPath = AutomationParameters.Instance.Single(s => s.SectionName == "FIT").AutomationParameter.Single(p => p.Name == "FITPath");
            string savedFitPath = fitPath.Value;
            fitPath.Value = fit + "/fitc.exe";
            Environment.SetEnvironmentVariable("DPCMD_CHIP", chip);
            AutomationParameters.Instance.Single(s => s.SectionName == "ImageOptions").AutomationParameter.Single(p => p.Name == "DediProgToolPath").Value
                = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dpcmd.exe");
            try
            {
                var steps = PackageRun.Run("DumpImage.pkg");

                Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
                string dumped = PackageRun.Log(steps[0]).Split(new[] { "Dumped File can be found in " }, StringSplitOptions.None)[1].Split('\n')[0];
                Assert.Equal(content, File.ReadAllBytes(dumped));
                File.Delete(dumped);
                for (int i = 1; i < 4; i++)
                    Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
                string built = PackageRun.Log(steps[3]).Split(new[] { "Image is written to " }, StringSplitOptions.None)[1].Split(' ', '\n')[0];
                Assert.Equal(Encoding.UTF8.GetBytes("Flash Size = 8MB\r\nBoot Guard = Enabled\r\n").Concat(flash), File.ReadAllBytes(built));
                File.Delete(built);
            }
            finally
            {
                fitPath.Value = savedFitPath;
                Directory.Delete(fit, true);
                Environment.SetEnvironmentVariable("DPCMD_CHIP", null);
                File.Delete(chip);
            }
        }
    }
}
