using System;
using System.IO;
using System.Linq;
using Tests.Agent;
using Tests.PIPower;
using Xunit;

namespace Tests.PITxe
{
    /// <summary>
    /// PITxe's steps as packages through TestCaseManager on the test SUT of 011 and its power box.
    /// </summary>
    [Collection("ConfigRepository")]
    public class TxeStepsTests
    {
        [Fact]
        public void BringToBaseStatePowersTheSutOnFromS5()
        {
            var steps = Packages.RunOnPowerBox("068_PITxe", "BaseState.pkg", "PITxe", "SystemState=S5\n");

            Assert.True(steps.Single().IsPass, Packages.Log(steps));
            Assert.Contains("Performing Short Power Button", Packages.Log(steps));
        }
    }

    /// <summary>
    /// PITxe's steps that ask the SUT's agent, as a package through TestCaseManager.
    /// </summary>
    [Collection("ConfigRepository")]
    public class TxeAgentStepsTests : IClassFixture<AgentFixture>
    {
        private readonly AgentFixture _agent;

        public TxeAgentStepsTests(AgentFixture agent)
        {
            _agent = agent;
        }

        [Fact]
        public void RegistryValueIsCreatedThenFoundAsExpected()
        {
            // A key of its own: the agent keeps the registry it wrote (Mono's, in the user's folder).
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "068_PITxe");
            string package = "Registry-" + Guid.NewGuid().ToString("N") + ".pkg";
            File.WriteAllText(Path.Combine(data, package), File.ReadAllText(Path.Combine(data, "Registry.pkg")).Replace("PITxeTests", "PITxeTests\\" + package));
            try
            {
                var steps = Packages.Run("068_PITxe", package, "PITxe", Packages.AgentSut(_agent));

                Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
                Assert.Contains("was created successfully", Packages.Log(steps.Take(1)));
                Assert.Contains("key is existed", Packages.Log(steps.Skip(1)));
                Assert.Contains("value is as expected: 3", Packages.Log(steps.Skip(1)));
            }
            finally
            {
                File.Delete(Path.Combine(data, package));
            }
        }
    }
}
