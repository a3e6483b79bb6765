using System.IO;
using System.Linq;
using Tests.Agent;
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
            var steps = Packages.Run("064_PIPower", "OsPower.pkg", "PIPower", Packages.AgentSut(_agent));

            Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
            Assert.Equal(new[] { "S3", "S4", "S5", "Reset" }, File.ReadAllLines(_agent.PowerRequestsFile).Select(l => l.Trim()).ToArray());
        }
    }
}
