using System;
using System.IO;
using System.Linq;
using Utils;
using Utils.Configuration;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's DumpImage in a package run through TestCaseManager: the SPI programmer
    /// stand-in (dpcmd) reads a chip file of the test's own into the dumped-images folder.
    /// </summary>
    [Collection("ConfigRepository")]
    public class DumpImageTests
    {
        [Fact]
        public void ChipIsDumpedIntoTheDumpedImagesFolder()
        {
            string chip = Path.Combine(Path.GetTempPath(), "pigeneral-chip");
            byte[] content = Enumerable.Range(0, 64).Select(i => (byte)(i * 3)).ToArray();
            File.WriteAllBytes(chip, content);
            Environment.SetEnvironmentVariable("DPCMD_CHIP", chip);
            if (Directory.Exists(AppConfig.DumpedImagesConstPath))
                Directory.Delete(AppConfig.DumpedImagesConstPath, true);
            Directory.CreateDirectory(AppConfig.DumpedImagesConstPath);
            AutomationParameters.Instance.Single(s => s.SectionName == "ImageOptions").AutomationParameter.Single(p => p.Name == "DediProgToolPath").Value
                = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dpcmd.exe");
            try
            {
                var steps = PackageRun.Run("DumpImage.pkg");

                Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
                Assert.Equal(content, File.ReadAllBytes(Directory.GetFiles(AppConfig.DumpedImagesConstPath, "Image*.bin").Single()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DPCMD_CHIP", null);
                File.Delete(chip);
                Directory.Delete(AppConfig.DumpedImagesConstPath, true);
            }
        }
    }
}
