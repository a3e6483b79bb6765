using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using APSCommon.General;
using ConfigCore.ConfigEngine;
using ConfigTxe.DataStructures.Entities;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Tests.Agent;
using Tests.PIPower;
using Tests.Power;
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
            var steps = Packages.RunOnPowerBox("PITxe", "BaseState.pkg", "PITxe", "SystemState=S5\n");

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
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PITxe");
            string package = "Registry-" + Guid.NewGuid().ToString("N") + ".pkg";
            File.WriteAllText(Path.Combine(data, package), File.ReadAllText(Path.Combine(data, "Registry.pkg")).Replace("PITxeTests", "PITxeTests\\" + package));
            try
            {
                var steps = Packages.Run("PITxe", package, "PITxe", Packages.AgentSut(_agent));

                Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
                Assert.Contains("key does not exist", Packages.Log(steps.Take(1)));
                Assert.Contains("was created successfully", Packages.Log(steps.Take(1)));
                Assert.Contains("key is existed", Packages.Log(steps.Skip(1)));
                Assert.Contains("value is as expected: 3", Packages.Log(steps.Skip(1)));
            }
            finally
            {
                File.Delete(Path.Combine(data, package));
            }
        }

        [Fact]
        public void FirmwareVersionStatusAndNfcVersionOfATxeSutComeThroughTheAgent()
        {
            // A TXE SUT on Apollo Lake with the agent SUT's settings (its firmware generation, 3.0, from
            // SupportedPlatforms.xml: the agent runs the MEInfo stand-in of 3.x).
            var txe = new TxeEntity { UniqueName = "AgentTxeSut", Role = _agent.Sut.Role, SystemBlock = _agent.Sut.SystemBlock, ApplicationToolsBlock = _agent.Sut.ApplicationToolsBlock, DeviceBlock = _agent.Sut.DeviceBlock };
            PlatformVersion platform = txe.SystemBlock.PlatformData.Platform;
            txe.SystemBlock.PlatformData.Platform = PlatformVersion.APL;
            ConfigRepository.Instance.AllEntities.Add(txe);
            List<ILogicTestBlock> steps;
            try
            {
                using (new PowerBox())
                {
                    PowerBox.Configure(PowerProviderType.APS3);
                    global::Power.ApsPowerProvider.ApsPowerProvider.UpdateSystemSignals();
                    steps = Packages.Run("PITxe", "TxeInfo.pkg", "PITxe", txe.UniqueName);
                }
            }
            finally
            {
                ConfigRepository.Instance.AllEntities.Remove(txe);
                txe.SystemBlock.PlatformData.Platform = platform;
            }

            string log = Packages.Log(steps);
            Assert.True(steps.All(step => step.IsPass), log);
            Assert.Contains("CoreVersion: 15.0.25.2008", log);
            Assert.Contains("Value read: FWSTS2: 0x00000000", log);
            Assert.Contains("NFC FW Version is: 2.1.0.10", log);
        }
    }
}
