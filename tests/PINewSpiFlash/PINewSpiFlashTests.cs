using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using APSCommon.General;
using ConfigCore.ConfigEngine;
using ConfigMe.DataStructure.Entiteis;
using lanmeNia;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PINewSpiFlash
{
    /// <summary>
    /// The SPI flash steps as the runner runs them (packages through TestCaseManager) against the NAL stand-in's
    /// SPI controller and flash (platform.img);
    /// the fast-read questions are answered by an answer sheet, by the dialog handler, or by the image (FIT flow).
    /// </summary>
    [Collection("ConfigRepository")]
    public class PINewSpiFlashTests
    {
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PINewSpiFlash");

        private static MeEntity Sut(PlatformVersion platform)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PINewSpiFlash"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            var sut = (MeEntity)ConfigRepository.Instance.GetEntityByName("ConfigTestSut");
            sut.SystemBlock.PlatformData.Platform = platform;
            return sut;
        }

        private static void SetAutomation(string section, string name, string value)
        {
            AutomationParameters.Instance.Single(s => s.SectionName == section).AutomationParameter.Single(p => p.Name == name).Value = value;
        }

        private static string Log(ILogicTestBlock step)
        {
            return step.Name + ": " + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }

        [Fact]
        public void PackageFindsSpiBarReadsTheDescriptorAndChecksTheFastReadStraps()
        {
            Sut(PlatformVersion.CNL);
            SetAutomation("SPI/PSS Automation", "AnswerSource", "QuestionsToUser");
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(Data, "SpiFlash.pkg"));

            manager.Exec();

            var steps = manager.TestCases.Single().TestBlocks;
            foreach (ILogicTestBlock step in steps)
                Assert.True(step.IsPass, Log(step));
            Assert.Contains("SPIBAR Address is 0xFED1F800", Log(steps[0]));
            Assert.Contains("Register FDATA0 has a value FF0A55A", Log(steps[1]));
            Assert.True(Log(steps[5]).Contains("SFDP Version has a value FF000106"), Log(steps[5]));
            Assert.Contains("Register PTT_EN has a value 0x0.", Log(steps[6]));
            Assert.Contains("Passed, Register Offset value: 0x1000", Log(steps[7]));
            Assert.Contains("Passed, All SMIP entries (TXE, PMC and IAFW) found in SDT table.", Log(steps[8]));
            Assert.Contains("Register HSFS has a value 0xFED1F804.", Log(steps[9]));
            Assert.Contains("Register FLMAP0 has a value 3.", Log(steps[10]));
            Assert.True(Log(steps[11]).Contains("Read 4 KBytes block in BIOS region"), Log(steps[11]));
        }

        private static ILogicTestBlock[] RunPackage(string package)
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(Data, package));
            manager.Exec();
            return manager.TestCases.Single().TestBlocks.ToArray();
        }

        [Fact]
        public void ControllerRegistersOpcodesAndTheFlashPartsSpecificationsAreChecked()
        {
            Sut(PlatformVersion.CNL);
            var vscc = new ushort[PlatformInformation.SPI_FLASH_VSCC_MAX_COUNT];
            vscc[0] = 0x2005;
            var part = new PlatformInformation.SPI_FLASH_MANUF_SPEC("W25Q128", "Winbond", 0xEF, 0xEF4018, 16 << 20, 50, 4096, 1, vscc);
            PlatformInformation.WriteSpiFlashManufSpecs(new[] { part }, Path.Combine(Data, "SpiFlashSpecs.bin"));
            // The step finds its files from the program folder as lanmeNia spells it ("." after the base directory),
            // which needs the trailing separator that a program's base directory has and the test host's lacks.
            if (!AppDomain.CurrentDomain.BaseDirectory.EndsWith("/"))
            {
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory + "/";
            }

            ILogicTestBlock[] steps = RunPackage("SpiController.pkg");

            foreach (ILogicTestBlock step in steps)
                Assert.True(step.IsPass, Log(step));
            Assert.Contains("Register PREOP has a value 0x5006.", Log(steps[1]));
            Assert.Contains("Check if Optype of 'Write to Status Register' is '1' in OPTYPE register?  1 (PASS)", Log(steps[6]));
            Assert.Contains("Register BIOS_CNTL has a value 0x1.", Log(steps[8]));
            Assert.Contains("Block Erase Size of SPI flash device 1  4 KBytes (PASS)", Log(steps[10]));
            Assert.Contains("SPI flash device 1  PASS; JEDEC-ID - EF4018 found in VSCC Table.", Log(steps[11]));
            Assert.Contains("- VSCC Table Entry 1  PASS; VSCC is valid.", Log(steps[11]));
            Assert.Contains("Size of SPI flash device 1:  PASS, Flash size is 16 MByte", Log(steps[12]));
            Assert.Contains("SPI flash device 1  PASS; JEDEC-ID - EF4018 found in ME VSCC Table.", Log(steps[13]));
        }

        [Fact]
        public void FastReadAnsweredAsNotSupportedNeedsBothStrapsClear()
        {
            Sut(PlatformVersion.CNL);
            Func<object, UserDialogEventArgs, DialogResponse> no = (sender, args) => args.DialogType == UserDialogTypes.YesNo ? DialogResponse.No : DialogResponse.None;
            UserDialogManager.Me.UserDialogEvent += no;
            try
            {
                SetAutomation("SPI/PSS Automation", "AnswerSource", "QuestionsToUser");
                ILogicTestBlock[] steps = RunPackage("FastReadNotSupported.pkg");
                Assert.False(steps[0].IsPass, Log(steps[0]));
                Assert.Contains("Fail, FLCOMP bit bit 13 is 1, FLCOMP bit bit 15 is 0", Log(steps[0]));
                Assert.True(steps[1].IsPass, Log(steps[1]));
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= no;
            }
        }

        [Fact]
        public void RestartTurnsThePowerBoxOffAndOnAndFindsTheAgent()
        {
            using (var agent = new Tests.Agent.AgentFixture())
            {
                var tools = Tests.PIPower.Packages.Sut().ApplicationToolsBlock.Agent;
                int port = tools.CommunicationPort;
                tools.CommunicationPort = agent.Port;
                try
                {
                    var steps = Tests.PIPower.Packages.RunOnPowerBox("PINewSpiFlash", "Restart.pkg", "PINewSpiFlash", "");
                    Assert.True(steps.Single().IsPass, Tests.PIPower.Packages.Log(steps));
                    Assert.Contains("Performing Power Button Pressing (PETS power provider) Success; Restart Success", Tests.PIPower.Packages.Log(steps));
                }
                finally
                {
                    tools.CommunicationPort = port;
                }
            }
        }

        [Fact]
        public void FastReadAnswersComeFromTheDialogOrFromTheImage()
        {
            Sut(PlatformVersion.SKL_Plus_Plus);
            Func<object, UserDialogEventArgs, DialogResponse> yes = (sender, args) => args.DialogType == UserDialogTypes.YesNo ? DialogResponse.Yes : DialogResponse.None;
            UserDialogManager.Me.UserDialogEvent += yes;
            try
            {
                SetAutomation("SPI/PSS Automation", "AnswerSource", "QuestionsToUser");
                ILogicTestBlock[] steps = RunPackage("FastRead.pkg");
                Assert.True(steps[0].IsPass, Log(steps[0]));
                Assert.Contains("Check Softstraps (Check if Dual Output Read is enabled): Pass", Log(steps[0]));
                Assert.False(steps[1].IsPass, Log(steps[1]));
                Assert.True(steps[2].IsPass, Log(steps[2]));
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= yes;
            }

            string tool = Path.Combine(Path.GetTempPath(), "fit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tool);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fitc.exe"), Path.Combine(tool, "fitc.exe"));
            File.WriteAllBytes(Path.Combine(Data, "FastRead.img"), Encoding.UTF8.GetBytes("Fast Read Support = Enabled\r\nDual Output Fast Read Support = Enabled\r\nDual I/O Fast Read Support = Enabled\r\n\0").Concat(new byte[] { 0x5A, 0xA5 }).ToArray());
            SetAutomation("FIT", "FITPath", tool);
            SetAutomation("SPI/PSS Automation", "AnswerSource", "ImageValues");
            try
            {
                ILogicTestBlock[] steps = RunPackage("FastRead.pkg");
                Assert.True(steps[0].IsPass, Log(steps[0]));
                Assert.False(steps[1].IsPass, Log(steps[1]));
                Assert.Contains("Fail, FLCOMP12 is 0, the image's 'Enabled' expects 1", Log(steps[1]));
                Assert.True(steps[2].IsPass, Log(steps[2]));
            }
            finally
            {
                SetAutomation("SPI/PSS Automation", "AnswerSource", "QuestionsToUser");
                Directory.Delete(tool, true);
            }
        }
    }
}
