using System;
using System.IO;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's local ME information steps in a package run through TestCaseManager: the image
    /// type through the EasyHI stand-in (its command file made to describe a production image) and
    /// the un-configure on RTC clear state through the HECI stand-in (enabled).
    /// </summary>
    [Collection("ConfigRepository")]
    public class FirmwareInfoStepsTests
    {
        [Fact]
        public void ProductionImageAndUnconfigureOnRtcClearEnabledAreRead()
        {
            string commands = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "Bin", "EasyHi", "default.bin");
            string saved = File.ReadAllText(commands);
            File.WriteAllText(commands, saved.Replace("ImageType=\"PreProduction\"", "ImageType=\"Production\""));
            try
            {
                var steps = PackageRun.Run("FirmwareInfoSteps.pkg");

                for (int i = 0; i < 4; i++)
                    Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
            }
            finally
            {
                File.WriteAllText(commands, saved);
            }
        }
    }
}
