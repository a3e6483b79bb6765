using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using Intel.PeTS.TDK;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIMeBios
{
    /// <summary>
    /// The ME BIOS (062) and VT (070) steps as a package run through TestCaseManager, the plug-ins found in the
    /// plug-ins folder, on the NAL, CPUID and HECI stand-ins as platform.img and me.ini seed them.
    /// </summary>
    [Collection("Platform")]
    public class MeBiosPackageTests
    {
        private static readonly string Package = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PIMeBios", "MeBiosAndVt.pkg");

        [Fact]
        public void MeBiosAndVtStepsPassOnTheSeededPlatform()
        {
            RunAndPass(Package, "PIMeBios", "PIVtd");
        }

        /// <summary>Loads the package with the plug-ins, runs it and asserts that each step passed.</summary>
        internal static void RunAndPass(string package, params string[] plugins)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            foreach (string plugin in plugins)
                if (!TestSetPluginsManager.Me.IsTestSetPluginExists(plugin))
                    TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(package);
            // The main window names the report folder before a run; the packages' file paths are absolute.
            manager.CurrentPacakgeLogDirectory = "";

            manager.Exec();

            foreach (ILogicTestBlock step in manager.TestCases.Single().TestBlocks)
                Assert.True(step.IsPass, step.Fullname + ":\n" + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result)));
        }
    }
}
