using System.Linq;
using APSCommon.General;
using TestCasesLib;
using Tests.Amt;
using Tests.Agent;
using Utils.PlatfromDefinitions;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's ME information steps in a package run through TestCaseManager on the SUT of an
    /// agent started on 127.0.0.1: the agent answers from the MEInfo tool stand-in (firmware 16.x,
    /// which a Tiger Lake platform runs) and the WMI stand-in.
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
            _agent.Sut.SystemBlock.PlatformData.Platform = PlatformVersion.TigerLake;
            SupportedPlatform tigerLake = SupportedPlatformsConfigurations.Instance.SupportedPlatforms.Single(p => p.APSPlatformVersion == "TigerLake");
            string version = tigerLake.Version;
            tigerLake.Version = "16.1";
            try
            {
                var steps = AmtSut.RunPackage("PIGeneral", "057_PIGeneral", "AgentInfoSteps.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec));

                Assert.True(steps[0].IsPass, AmtSut.Log(steps[0]));
                Assert.Contains("Firmware Version = 16.1.25.2008", AmtSut.Log(steps[0]));
                Assert.True(steps[1].IsPass, AmtSut.Log(steps[1]));
                Assert.Contains("Short Version: 16.1", AmtSut.Log(steps[1]));
                Assert.True(steps[2].IsPass, AmtSut.Log(steps[2]));
                Assert.Contains("The label value is Not started", AmtSut.Log(steps[2]));
            }
            finally
            {
                tigerLake.Version = version;
            }
        }
    }
}
