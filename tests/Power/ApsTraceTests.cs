using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using PetsPowerDataStructure;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Power
{
    /// <summary>
    /// The power trace a step's log carries when the SUT's power provider is automated and its
    /// refresh is on: the runner logs the box's readings beside the step's own results.
    /// </summary>
    [Collection("ConfigRepository")]
    public class ApsTraceTests
    {
        [Fact]
        public void StepLogCarriesTheBoxReadings()
        {
            const string name = "ConfigTestSut";
            if (ConfigRepository.Instance.GetEntityByName(name) == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName(name));
            }
            foreach (var entity in ConfigRepository.Instance.AllEntities)
                entity.Selected = entity.UniqueName == name;
            var sut = ConfigRepository.Instance.GetEntityByName(name);
            var aps = sut.DeviceBlock.Aps;
            var (type, enabled, frequency) = (aps.ProviderType, aps.APSRefreshEnabled, aps.APSRefreshFrequencyInMilliSeconds);
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIUFS"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            try
            {
                using (new PowerBox("PowerSource=AC\n"))
                {
                    aps.ProviderType = PowerProviderType.APS3;
                    aps.APSRefreshEnabled = true;
                    aps.APSRefreshFrequencyInMilliSeconds = APSInfoLogger.LowestRefreshFrequency;
                    PowerBox.Configure(PowerProviderType.APS3);
                    APSInfoLogger.ResetLastAPSInfo();

                    var manager = TestCaseManager.Instance;
                    manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "TestCasesLib", "UfsLuns.pkg"));
                    manager.Exec();

                    var first = manager.TestCases.Single().TestBlocks[0];
                    Assert.Contains(((IResultReader)first.Logger).Records,
                        r => r.Action == "Intel® APS Trace" && r.Result == "System state: S0, Power source: AC");
                }
            }
            finally
            {
                (aps.ProviderType, aps.APSRefreshEnabled, aps.APSRefreshFrequencyInMilliSeconds) = (type, enabled, frequency);
            }
        }
    }
}
