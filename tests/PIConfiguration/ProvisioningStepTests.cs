using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using HeciDriver;
using Intel.PeTS.TDK;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIConfiguration
{
    // The provisioning checks as the runner runs them (a package through TestCaseManager, single steps through
    // TestSetPluginsManager.ExecTestBlock of plug-in PIConfiguration) against the HECI stand-in (me.ini).
    [Collection("ConfigRepository")]
    public class ProvisioningStepTests
    {
        private static bool Run(string step, out RecordsLogger log)
        {
            var manager = TestSetPluginsManager.Me;
            if (!manager.IsTestSetPluginExists("PIConfiguration"))
                manager.AddTestSetPlugins(AppConfig.PluginsDir);
            var parameters = new Parameters();
            log = new RecordsLogger();
            IResultLogger logger = log;
            return manager.ExecTestBlock("PIConfiguration", step, ref parameters, ref logger, false);
        }

        [Fact]
        public void PackageReadsAndConfirmsThePostProvisioningState()
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIConfiguration"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "PIConfiguration", "Provisioning.pkg"));

            manager.Exec();

            ITestCase test = manager.TestCases.Single();
            Assert.True(test.IsPass, string.Join("\n", test.TestBlocks.Select(tb => tb.Fullname + " " + tb.IsPass)));
        }

        [Fact]
        public void InProvisioningIsConfirmedAndCancelled()
        {
            RecordsLogger log;
            Assert.False(Run("ConfirmInProvisioning", out log));
            MeFirmware.State["ProvisioningState"] = "1";
            try
            {
                Assert.True(Run("ConfirmInProvisioning", out log), string.Join("\n", log.Records.Select(r => r.Action + ": " + r.Result)));
                Assert.True(Run("CancelInProvisioningState", out log), string.Join("\n", log.Records.Select(r => r.Action + ": " + r.Result)));
                Assert.Equal("0", MeFirmware.State["ProvisioningState"]);
            }
            finally
            {
                MeFirmware.State["ProvisioningState"] = "2";
            }
        }
    }
}
