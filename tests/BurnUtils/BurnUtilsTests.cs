using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BurnUtils;
using Xunit;

namespace Tests.BurnUtils
{
    // The SPI programmer and image tool wrappers against their stand-ins (stubs/dpcmd, stubs/fitc) in bin/.
    public class BurnUtilsTests : IDisposable
    {
        private static readonly string Bin = Path.GetDirectoryName(typeof(BurnUtilsTests).Assembly.Location);
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "burnutils-" + Guid.NewGuid().ToString("N"));

        public BurnUtilsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DPCMD_CHIP", null);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ImageProgrammedAfterEraseReadsBack()
        {
            string chip = Path.Combine(_dir, "chip"), image = Path.Combine(_dir, "image.bin"), dump = Path.Combine(_dir, "dump.bin");
            File.WriteAllBytes(chip, new byte[64]);
            File.WriteAllBytes(image, Enumerable.Range(0, 48).Select(i => (byte)(i * 5)).ToArray());
            Environment.SetEnvironmentVariable("DPCMD_CHIP", chip);
            var spi = new SpiWrapper(Path.Combine(Bin, "dpcmd.exe"));

            Exception unerased = Assert.ThrowsAny<Exception>(() => spi.RunSpi("-p \"" + image + "\""));
            Assert.Equal("Failed. Exit code: 3 FAIL VERIFY", unerased.Message);

            spi.RunSpi("-d");
            spi.RunSpi("-e");
            spi.RunSpi("-p \"" + image + "\"");
            spi.RunSpi("-r \"" + dump + "\"");
            byte[] read = File.ReadAllBytes(dump);
            Assert.Equal(File.ReadAllBytes(image), read.Take(48));
            Assert.All(read.Skip(48), b => Assert.Equal(0xFF, b));
        }

        [Fact]
        public void MissingChipAndMissingToolAreReported()
        {
            Environment.SetEnvironmentVariable("DPCMD_CHIP", Path.Combine(_dir, "none"));
            Assert.Equal("Failed. Exit code: 8 FAIL IDENTIFY", Assert.ThrowsAny<Exception>(() => new SpiWrapper(Path.Combine(Bin, "dpcmd.exe")).RunSpi("-d")).Message);
            Assert.StartsWith("Couldn't find", Assert.ThrowsAny<Exception>(() => new SpiWrapper(Path.Combine(_dir, "dpcmd.exe")).RunSpi("-d")).Message);
        }

        /// <summary>The tool folder holds a copy of the image tool, as it is installed.</summary>
        private string FitcFolder()
        {
            string tool = Path.Combine(_dir, "fit");
            Directory.CreateDirectory(tool);
            File.Copy(Path.Combine(Bin, "fitc.exe"), Path.Combine(tool, "fitc.exe"));
            return tool;
        }

        [Fact]
        public void ImageFieldsAreChangedInANewImage()
        {
            string tool = FitcFolder(), image = Path.Combine(_dir, "default.bin"), custom = Path.Combine(_dir, "custom.bin");
            File.WriteAllBytes(image, Encoding.UTF8.GetBytes("Flash Size = 8MB\r\nME Region Size = 0x400000\r\nBoot Guard = Disabled\r\n\0").Concat(new byte[] { 1, 2, 3 }).ToArray());
            var fitc = new FitcText(tool);

            fitc.CreateDefaultConfigurationFile(image);
            fitc.SetImageFields(FitcTemplate.ConvertStringToFitcParameterList("ME Region Size;0x600000|Boot Guard;Enabled"));
            fitc.CreateCustomizedImage(image, custom);

            byte[] bytes = File.ReadAllBytes(custom);
            int end = Array.IndexOf(bytes, (byte)0);
            Assert.Equal("Flash Size = 8MB\r\nME Region Size = 0x600000\r\nBoot Guard = Enabled\r\n", Encoding.UTF8.GetString(bytes, 0, end));
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, bytes.Skip(end));
            Assert.Equal("Fitc - file is already exist \r\n", Assert.ThrowsAny<Exception>(() => fitc.CreateCustomizedImage(image, custom)).Message);
        }

        [Fact]
        public void ToolGivenWithItsExecutableNameWorksInItsFolder()
        {
            string tool = FitcFolder(), image = Path.Combine(_dir, "default.bin"), custom = Path.Combine(_dir, "custom.bin");
            File.WriteAllText(image, "Boot Guard = Disabled\r\n");
            var fitc = new FitcText(tool + @"\fitc.exe");

            fitc.CreateDefaultConfigurationFile(image);
            fitc.SetImageFields(FitcTemplate.ConvertStringToFitcParameterList("Boot Guard;Enabled"));
            fitc.CreateCustomizedImage(image, custom);

            Assert.Equal("Boot Guard = Enabled\r\n", File.ReadAllText(custom));
            Assert.True(File.Exists(Path.Combine(tool, "New_Configuration.txt")));
        }

        [Fact]
        public void UnknownFieldAndMissingImageAreErrors()
        {
            var fitc = new FitcText(FitcFolder());
            Assert.Equal("Fitc - File Open Error \r\n", Assert.ThrowsAny<Exception>(() => fitc.CreateDefaultConfigurationFile(Path.Combine(_dir, "none.bin"))).Message);
            string image = Path.Combine(_dir, "default.bin");
            File.WriteAllText(image, "Flash Size = 8MB\r\n");
            fitc.CreateDefaultConfigurationFile(image);
            Assert.StartsWith("The field parameter - Boot Guard doesn't exist", Assert.ThrowsAny<Exception>(() => fitc.SetImageFields(new List<FitcParameter> { new FitcParameter("Boot Guard", "Enabled") })).Message);
            Assert.StartsWith("Unable to convert Fitc Parameter list", Assert.ThrowsAny<Exception>(() => FitcTemplate.ConvertStringToFitcParameterList("Boot Guard")).Message);
        }
    }
}
