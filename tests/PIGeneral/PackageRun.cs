using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.ResultsLog;

namespace Tests.PIGeneral
{
    /// <summary>
    /// Runs one of the PIGeneral packages in TestData/PIGeneral through TestCaseManager, on the
    /// test SUT of 011 (all addresses 127.0.0.1), and tells each step's log.
    /// </summary>
    internal static class PackageRun
    {
        public static List<ILogicTestBlock> Run(string package)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIGeneral"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PIGeneral", package));

            manager.Exec();

            return manager.TestCases.Single().TestBlocks.ToList();
        }

        public static string Log(ILogicTestBlock step)
        {
            return step.Name + ": " + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }
    }
}
