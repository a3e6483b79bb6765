using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.ResultsLog;

namespace Tests.PIPower
{
    /// <summary>
    /// Runs a package of TestData/&lt;folder&gt; through TestCaseManager on the test SUT of 011 (all
    /// addresses 127.0.0.1), the only SUT selected, and tells each step's log.
    /// </summary>
    internal static class Packages
    {
        public static MeEntity Sut()
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            foreach (var entity in ConfigRepository.Instance.AllEntities)
                entity.Selected = entity.UniqueName == "ConfigTestSut";
            return (MeEntity)ConfigRepository.Instance.GetEntityByName("ConfigTestSut");
        }

        public static List<ILogicTestBlock> Run(string folder, string package, string plugin)
        {
            Sut();
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists(plugin))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", folder, package));
            manager.Exec();
            return manager.TestCases.Single().TestBlocks.ToList();
        }

        public static string Log(IEnumerable<ILogicTestBlock> steps)
        {
            return string.Join("\n", steps.Select(step => step.Name + " " + step.IsPass + ": " + string.Join("; ", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result))));
        }
    }
}
