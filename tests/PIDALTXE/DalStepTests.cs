using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using ConfigCore.ConfigEngine;
using HeciDriver;
using Intel.Dal;
using Intel.PeTS.TDK;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIDALTXE
{
    // The DAL steps as the runner runs them (a package through TestCaseManager, single steps through
    // TestSetPluginsManager.ExecTestBlock of plug-in PIDALTXE), against the JHI stand-in (applets in a folder of
    // the test's own) and the HECI stand-in (me.ini).
    [Collection("ConfigRepository")]
    public class DalStepTests : IDisposable
    {
        private static readonly string AppletFolder = Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "Plugins", "TXE", "DALTXE", "Applets");
        private readonly string _store = Path.Combine(Path.GetTempPath(), "jhi-" + Guid.NewGuid().ToString("N"));

        public DalStepTests()
        {
            Environment.SetEnvironmentVariable("JHI_APPLETS", _store);
            Directory.CreateDirectory(AppletFolder);
            File.WriteAllBytes(Path.Combine(AppletFolder, "PreProductionTestApplet.dalp"), new byte[] { 1, 2, 3 });
        }

        public void Dispose()
        {
            Directory.Delete(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "Plugins", "TXE"), true);
            if (Directory.Exists(_store)) Directory.Delete(_store, true);
            Environment.SetEnvironmentVariable("JHI_APPLETS", null);
        }

        private static bool Run(string step, out RecordsLogger log)
        {
            var manager = TestSetPluginsManager.Me;
            if (!manager.IsTestSetPluginExists("PIDALTXE"))
                manager.AddTestSetPlugins(AppConfig.PluginsDir);
            var parameters = new Parameters();
            log = new RecordsLogger();
            IResultLogger logger = log;
            return manager.ExecTestBlock("PIDALTXE", step, ref parameters, ref logger, false);
        }

        private static string Text(RecordsLogger log)
        {
            return string.Join("\n", log.Records.Select(r => r.Action + ": " + r.Result));
        }

        [Fact]
        public void AppletPackageDownloadsUsesAndDeletesTheApplet()
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIDALTXE"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "PIDALTXE", "Dal.pkg"));

            manager.Exec();

            ITestCase test = manager.TestCases.Single();
            Assert.True(test.IsPass, string.Join("\n", test.TestBlocks.Select(tb => tb.Fullname + " " + tb.IsPass)));
            Assert.False(File.Exists(Path.Combine(_store, global::PIDALTXE.DalConsts.TEST_APPLET_GUID + ".dalp")));

            RecordsLogger log;
            Assert.False(Run("DeleteApplet", out log));
            Assert.Contains(log.Records, r => r.Result == "Failed to delete the applet from FW - Error code: JHI_APPLET_NOT_INSTALLED");
            Assert.False(Run("CheckDalCommunicationFlow", out log));
            Assert.Contains(log.Records, r => r.Result.StartsWith("Failed to open a session to the applet"));
        }

        [Fact]
        public void CleanUpRemovesAnAppletWithOpenSessions()
        {
            RecordsLogger log;
            Assert.True(Run("DalCleanUp", out log), Text(log));
            Assert.Contains(log.Records, r => r.Result == "Nothing to clean - Test applet wasn't downloaded");

            Assert.True(Run("DownloadApplet", out log), Text(log));
            JhiSession stale;
            Jhi.Instance.CreateSession(global::PIDALTXE.DalConsts.TEST_APPLET_GUID, JHI_SESSION_FLAGS.None, null, out stale);
            Jhi.Instance.CreateSession(global::PIDALTXE.DalConsts.TEST_APPLET_GUID, JHI_SESSION_FLAGS.None, null, out stale);
            Assert.False(Run("DeleteApplet", out log));
            Assert.Contains(log.Records, r => r.Result == "Can't delete the applet since there are opened-sessions to it!");

            Assert.True(Run("DalCleanUp", out log), Text(log));
            Assert.False(File.Exists(Path.Combine(_store, global::PIDALTXE.DalConsts.TEST_APPLET_GUID + ".dalp")));
        }

        [Fact]
        public void DalStateNeedsCapableAndEnabled()
        {
            RecordsLogger log;
            Assert.True(Run("CheckDalState", out log), Text(log));
            string enabled = MeFirmware.State["FwEnabledFeatures"];
            MeFirmware.State["FwEnabledFeatures"] = "0";
            try
            {
                Assert.False(Run("CheckDalState", out log));
                Assert.Equal("DAL is disabled", log.Records.Last().Result);
            }
            finally
            {
                MeFirmware.State["FwEnabledFeatures"] = enabled;
            }
        }

        [Fact]
        public void DalServiceCheckPassesOnlyWhileTheServiceRuns()
        {
            // The DAL host service of the services stand-in (the WMI stand-in's Win32_Service, bin/wmi.ini) runs.
            RecordsLogger log;
            Assert.True(Run("CheckDalService", out log));
            using (var service = new ServiceController(global::PIDALTXE.DalConsts.JHI_SERVICE_NAME))
            {
                service.Stop();
                try
                {
                    Assert.False(Run("CheckDalService", out log));
                    Assert.Contains("service exists but isn't running", Text(log));
                }
                finally
                {
                    service.Start();
                }
            }
        }
    }
}
