using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using APSCommon.General;
using ConfigCore.ConfigEngine;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Tests.Agent;
using Tests.Power;
using Utils.ResultsLog;
using ApsDriver = Power.ApsPowerProvider.ApsPowerProvider;

namespace Tests.PIPower
{
    /// <summary>
    /// Runs a package of TestData/&lt;folder&gt; through TestCaseManager on a test SUT (that of 011
    /// unless named; all addresses 127.0.0.1), the only SUT selected, and tells each step's log.
    /// </summary>
    internal static class Packages
    {
        public static MeEntity Sut(string name = "ConfigTestSut")
        {
            if (ConfigRepository.Instance.GetEntityByName(name) == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName(name));
            }
            foreach (var entity in ConfigRepository.Instance.AllEntities)
                entity.Selected = entity.UniqueName == name;
            return ConfigRepository.Instance.GetEntityByName(name) as MeEntity;
        }

        /// <summary>
        /// The agent's SUT, which the fixture loaded into the repository it found, back in the one
        /// a later load may have put in its place.
        /// </summary>
        public static string AgentSut(AgentFixture agent)
        {
            if (ConfigRepository.Instance.GetEntityByName(agent.Sut.UniqueName) == null)
                ConfigRepository.Instance.AllEntities.Add(agent.Sut);
            return agent.Sut.UniqueName;
        }

        public static List<ILogicTestBlock> Run(string folder, string package, string plugin, string sut = "ConfigTestSut")
        {
            Sut(sut);
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists(plugin))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", folder, package));
            manager.Exec();
            return manager.TestCases.Single().TestBlocks.ToList();
        }

        /// <summary>
        /// The same with the SUT's power box (the APS_Software stand-in, starting from boxState) as
        /// its power provider; the box's readings are refreshed meanwhile, as the main window's
        /// status bar does.
        /// </summary>
        public static List<ILogicTestBlock> RunOnPowerBox(string folder, string package, string plugin, string boxState)
        {
            var aps = Sut().DeviceBlock.Aps;
            PowerProviderType type = aps.ProviderType;
            using (new PowerBox(boxState))
            {
                aps.ProviderType = PowerProviderType.APS3;
                PowerBox.Configure(PowerProviderType.APS3);
                bool running = true;
                var statusBar = new Thread(() => { while (running) { ApsDriver.UpdateSystemSignals(); Thread.Sleep(100); } }) { IsBackground = true };
                statusBar.Start();
                try
                {
                    return Run(folder, package, plugin);
                }
                finally
                {
                    running = false;
                    statusBar.Join();
                    aps.ProviderType = type;
                }
            }
        }

        /// <summary>
        /// The same on a SUT whose platform is Tiger Lake (whose power rules SupportedPlatforms.xml
        /// names), set back afterwards.
        /// </summary>
        public static List<ILogicTestBlock> RunOnTigerLakePowerBox(string folder, string package, string plugin, string boxState)
        {
            var platform = Sut().SystemBlock.PlatformData;
            PlatformVersion version = platform.Platform;
            platform.Platform = PlatformVersion.TigerLake;
            try
            {
                return RunOnPowerBox(folder, package, plugin, boxState);
            }
            finally
            {
                platform.Platform = version;
            }
        }

        public static string Log(IEnumerable<ILogicTestBlock> steps)
        {
            return string.Join("\n", steps.Select(step => step.Name + " " + step.IsPass + ": " + string.Join("; ", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result))));
        }
    }
}
