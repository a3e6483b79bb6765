using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Intel.PeTS.TDK;
using TestCasesLib;
using Tests.Amt;
using Tests.Agent;
using Utils;
using Utils.Configuration;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's ME information steps in a package run through TestCaseManager on the SUT of an
    /// agent started on 127.0.0.1: the agent answers from the MEInfo tool stand-in (firmware 15.x,
    /// Tiger Lake's generation in SupportedPlatforms.xml) and the WMI stand-in; the image tool stand-in (fitc) is
    /// compared with that firmware and saves an image as XML; the SUT's graphics driver (WMI) is checked
    /// against the platform's BKC file, and the agent's version against the console's.
    /// </summary>
    [Collection("ConfigRepository")]
    public class AgentInfoStepsTests : IClassFixture<AgentFixture>
    {
        private readonly AgentFixture _agent;

        public AgentInfoStepsTests(AgentFixture agent)
        {
            _agent = agent;
        }

        [Fact]
        public void FirmwareAndDriverVersionsComeFromTheAgent()
        {
            const string fit = "/tmp/pigeneral-agent-fit";
            Directory.CreateDirectory(fit);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fitc.exe"), fit + "/fitc.exe", true);
            File.WriteAllBytes(fit + "/image.bin", Encoding.UTF8.GetBytes("Boot Guard = Disabled\r\n\0"));
            Directory.CreateDirectory(AppConfig.XmlsFromFITConstPath);
            var fitPath = AutomationParameters.Instance.Single(s => s.SectionName == "FIT").AutomationParameter.Single(p => p.Name == "FITPath");
            string savedFitPath = fitPath.Value;
            fitPath.Value = fit + "/fitc.exe";
            try
            {
                List<ILogicTestBlock> steps = null;
                _agent.OnTigerLake(() => steps = AmtSut.RunPackage("PIGeneral", "PIGeneral", "AgentInfoSteps.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec)));

                Assert.True(steps[0].IsPass, AmtSut.Log(steps[0]));
                Assert.Contains("Firmware Version = 15.0.25.2008", AmtSut.Log(steps[0]));
                Assert.True(steps[1].IsPass, AmtSut.Log(steps[1]));
                Assert.Contains("Short Version: 15.0", AmtSut.Log(steps[1]));
                Assert.True(steps[2].IsPass, AmtSut.Log(steps[2]));
                Assert.Contains("The label value is Completed", AmtSut.Log(steps[2]));
                Assert.True(steps[3].IsPass, AmtSut.Log(steps[3]));
                Assert.Contains("Warning: Please update FIT version in Automation Configuration to: 15.0.25.XXXX", AmtSut.Log(steps[3]));
                string xml = Directory.GetFiles(AppConfig.XmlsFromFITConstPath, "FitOutcome*.xml").Single();
                Assert.Contains("<BootGuard name=\"Boot Guard\" value=\"Disabled\" />", File.ReadAllText(xml));
                File.Delete(xml);
            }
            finally
            {
                fitPath.Value = savedFitPath;
                Directory.Delete(fit, true);
            }
        }

        [Fact]
        public void AgentVersionMatchesTheConsoles()
        {
            var steps = AmtSut.RunPackage("PIGeneral", "PIGeneral", "AgentVersion.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec));

            Assert.True(steps[0].IsPass, AmtSut.Log(steps[0]));
            Assert.Contains("WARNING - you are not using the default PETS local agent port: 12000", AmtSut.Log(steps[0]));
            Assert.Contains("Comparing PETS framework and local agent versions Success: Version match", AmtSut.Log(steps[0]));
        }

        [Fact]
        public void DriverVersionIsCheckedAgainstThePlatformsBkcFile()
        {
            _agent.Sut.SystemBlock.PlatformData.PlatformName = "TGL";
            try
            {
                var steps = AmtSut.RunPackage("PIGeneral", "PIGeneral", "Bkc.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec));

                Assert.True(steps[0].IsPass, AmtSut.Log(steps[0]));
                Assert.Contains("The expected BKC GFX driver version 31.0.101.4502", AmtSut.Log(steps[0]));
                Assert.Contains("Compare Versions Versions are equal", AmtSut.Log(steps[0]));
                Assert.False(steps[1].IsPass, "a driver the BKC file does not list");
                Assert.Contains("The expected BKC LAN driver version Can't get the expected BKC version", AmtSut.Log(steps[1]));
            }
            finally
            {
                _agent.Sut.SystemBlock.PlatformData.PlatformName = null;
            }
        }
    }
}
