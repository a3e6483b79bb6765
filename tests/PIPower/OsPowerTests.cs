using System.Collections.Generic;
using System.IO;
using System.Linq;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Tests.Agent;
using Tests.Power;
using Xunit;

namespace Tests.PIPower
{
    /// <summary>
    /// PIPower's OS power steps as a package through TestCaseManager on the agent's SUT: each asks
    /// the agent, whose power stand-in records the request.
    /// </summary>
    [Collection("ConfigRepository")]
    public class OsPowerTests : IClassFixture<AgentFixture>
    {
        private readonly AgentFixture _agent;

        public OsPowerTests(AgentFixture agent)
        {
            _agent = agent;
        }

        [Fact]
        public void SleepHibernateShutdownAndRestartReachTheAgent()
        {
            var steps = Packages.Run("PIPower", "OsPower.pkg", "PIPower", Packages.AgentSut(_agent));

            Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
            Assert.Equal(new[] { "S3", "S4", "S5", "Reset" }, File.ReadAllLines(_agent.PowerRequestsFile).Select(l => l.Trim()).ToArray());
        }

        [Fact]
        public void FirmwareStatusAfterARestartMeetsThePlatformsRules()
        {
            // The agent reads FWSTS2 from the MEI's configuration space (the NAL stand-in's platform image: 0).
            List<ILogicTestBlock> steps = null;
            _agent.OnTigerLake(() =>
            {
                using (new PowerBox())
                {
                    PowerBox.Configure(PowerProviderType.APS3);
                    global::Power.ApsPowerProvider.ApsPowerProvider.UpdateSystemSignals();
                    steps = Packages.Run("PIPower", "FwStatus.pkg", "PIPower", Packages.AgentSut(_agent));
                }
            });

            string log = Packages.Log(steps);
            Assert.True(steps[0].IsPass, log);
            Assert.Contains("Value(s) read: FWSTS2: 0x00000000", log);
            Assert.False(steps[1].IsPass, "a trigger after which no rule expects a status");
            Assert.Contains("No FWSTS Rule found for specified power trigger", log);
        }
    }
}
