using System.Linq;
using TestCasesLib;
using Tests.Agent;
using Tests.Amt;
using Xunit;

namespace Tests.PIConfiguration
{
    /// <summary>
    /// PIConfiguration's steps that ask the SUT's agent, as a package through TestCaseManager on the
    /// agent's SUT (the agent started on 127.0.0.1 as the README does).
    /// </summary>
    [Collection("ConfigRepository")]
    public class AgentStepTests : IClassFixture<AgentFixture>
    {
        private readonly AgentFixture _agent;

        public AgentStepTests(AgentFixture agent)
        {
            _agent = agent;
        }

        [Fact]
        public void MeIdleTimeoutIsSetReadBackAndCorrectedThroughTheAgent()
        {
            var steps = AmtSut.RunPackage("PIConfiguration", "054_PIConfiguration", "MeIdleTimeout.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec));

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Contains("Fail, the current ME idle timeout is 9 minutes", AmtSut.Log(steps[1]));
            Assert.DoesNotContain("Fail", AmtSut.Log(steps[2]));
        }
    }
}
