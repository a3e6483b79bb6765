using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.DevicesData;
using Intel.PeTS.TDK;
using Power;
using PetsPowerDataStructure;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Xunit;

namespace Tests.BurnUtils
{
    // 057's flash steps as the runner runs them (a package through TestCaseManager), through 009's SPI programmer
    // wrapper and its stand-in (stubs/dpcmd, a chip file of the test's own), with the SUT's power box (APS3 stand-in).
    [Collection("ConfigRepository")]
    public class FlashStepTests : IDisposable
    {
        private static readonly string Bin = Path.GetDirectoryName(typeof(FlashStepTests).Assembly.Location);
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "flash-" + Guid.NewGuid().ToString("N"));

        public FlashStepTests()
        {
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "aps.state"), "PowerSource=AC\n");
            Environment.SetEnvironmentVariable("APS_STATE", Path.Combine(_dir, "aps.state"));
            Environment.SetEnvironmentVariable("DPCMD_CHIP", Path.Combine(_dir, "chip"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("APS_STATE", null);
            Environment.SetEnvironmentVariable("DPCMD_CHIP", null);
            Directory.Delete(_dir, true);
        }

        private static ITestCase RunPackage(string image)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIGeneral"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            PetsPowerProvider.UpdateAndConfigPowerProvider(new ApsDevice { ProviderType = PowerProviderType.APS3 }, false);
            AutomationParameters.Instance.Single(s => s.SectionName == "ImageOptions").AutomationParameter.Single(p => p.Name == "DediProgToolPath").Value = Path.Combine(Bin, "dpcmd.exe");
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "BurnUtils", "Flash.pkg"));
            manager.PackageParameters.SetParameter("SPIToolPath", Path.Combine(Bin, "dpcmd.exe"), typeof(string), false);
            manager.PackageParameters.SetParameter("ImagePath", image, typeof(string), false);
            manager.Exec();
            return manager.TestCases.Single();
        }

        [Fact]
        public void FlashPackageDetectsTheChipAndBurnsTheImage()
        {
            string chip = Path.Combine(_dir, "chip"), image = Path.Combine(_dir, "image.bin");
            File.WriteAllBytes(chip, new byte[64]);
            File.WriteAllBytes(image, Enumerable.Range(0, 48).Select(i => (byte)(i * 5)).ToArray());

            ITestCase test = RunPackage(image);

            Assert.True(test.IsPass, string.Join("\n", test.TestBlocks.Select(tb => tb.Fullname + " " + tb.IsPass)));
            byte[] flash = File.ReadAllBytes(chip);
            Assert.Equal(File.ReadAllBytes(image), flash.Take(48));
            Assert.All(flash.Skip(48), b => Assert.Equal(0xFF, b));
        }

        [Fact]
        public void NoChipOrAnImageOfAnotherKindFails()
        {
            string image = Path.Combine(_dir, "image.bin"), text = Path.Combine(_dir, "image.txt");
            File.WriteAllBytes(image, new byte[8]);
            File.WriteAllBytes(text, new byte[8]);
            Assert.False(RunPackage(image).TestBlocks.First().IsPass);

            File.WriteAllBytes(Path.Combine(_dir, "chip"), new byte[64]);
            ITestCase test = RunPackage(text);
            Assert.True(test.TestBlocks.First().IsPass);
            Assert.False(test.IsPass);
        }
    }
}
