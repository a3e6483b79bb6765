using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using TestCasesLib;
using TestSetPluginsInterface;
using Tests.Power;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;
using ApsDriver = Power.ApsPowerProvider.ApsPowerProvider;

namespace Tests.PIPower
{
    /// <summary>
    /// PIPower's packages run through TestCaseManager on the test SUT of 011 with its power box
    /// (the APS_Software stand-in) as its power provider and its AMT (the HLAPI stand-in) at 127.0.0.1. The box's readings are refreshed meanwhile,
    /// as the main window's status bar does.
    /// </summary>
    [Collection("ConfigRepository")]
    public class PowerStepsTests
    {
        private static List<ILogicTestBlock> Run(string package, string boxState)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            foreach (var entity in ConfigRepository.Instance.AllEntities)
                entity.Selected = entity.UniqueName == "ConfigTestSut";
            var aps = ((SystemEntity)ConfigRepository.Instance.GetEntityByName("ConfigTestSut")).DeviceBlock.Aps;
            PowerProviderType type = aps.ProviderType;
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIPower"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            using (new PowerBox(boxState))
            {
                aps.ProviderType = PowerProviderType.APS3;
                PowerBox.Configure(PowerProviderType.APS3);
                bool running = true;
                var statusBar = new Thread(() => { while (running) { ApsDriver.UpdateSystemSignals(); Thread.Sleep(100); } }) { IsBackground = true };
                statusBar.Start();
                try
                {
                    TestCaseManager manager = TestCaseManager.Instance;
                    manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "064_PIPower", package));
                    manager.Exec();
                    return manager.TestCases.Single().TestBlocks.ToList();
                }
                finally
                {
                    running = false;
                    statusBar.Join();
                    aps.ProviderType = type;
                }
            }
        }

        private static string Log(IEnumerable<ILogicTestBlock> steps)
        {
            return string.Join("\n", steps.Select(step => step.Name + " " + step.IsPass + ": " + string.Join("; ", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result))));
        }

        [Fact]
        public void PowerSourceAndButtonsMoveTheSutAndTheChecksSeeIt()
        {
            var steps = Run("PowerSteps.pkg", "");

            Assert.True(steps.All(step => step.IsPass), Log(steps));
        }

        [Fact]
        public void PowerPackageTogglesAndRemoteControlPowersTheSutOffAndUp()
        {
            var steps = Run("RemoteControl.pkg", "");

            string log = Log(steps);
            Assert.Contains("Current Power Package: AC - AC", log);
            Assert.Contains("Current Power Package: DC - DC", log);
            Assert.True(steps.Where((step, i) => i != 5).All(step => step.IsPass), log);
            Assert.False(steps[5].IsPass, "a second power off of a SUT that is off");
        }
    }
}
