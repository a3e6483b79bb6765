using System;
using System.IO;
using System.Linq;
using Amt;
using ConfigCore.ConfigEngine;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using PICira;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// 053's remote access steps against the AMT stand-in: a package run through TestCaseManager on the
    /// test SUT (127.0.0.1), then what the firmware holds read over WS-Man.
    /// </summary>
    [Collection("ConfigRepository")]
    public class RemoteAccessTests
    {
        private static string Log(ILogicTestBlock step)
        {
            return step.Fullname + ": " + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }

        private static int Count(string className)
        {
            return AmtSut.Block().GetWsmanConnection().ExecQuery(CimClassesUtils.GetQueryString(className)).Count();
        }

        [Fact]
        public void UserInitiatedConnectionOpensAndClosesAndThePoliciesAreRemoved()
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PICira"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "053_PICira", "RemoteAccess.pkg"));
            manager.Exec();

            foreach (var step in manager.TestCases.Single().TestBlocks)
                Assert.True(step.IsPass, Log(step));
            Assert.Contains("All Remote Access Policies have been removed", Log(manager.TestCases.Single().TestBlocks[8]));
            Assert.Equal(0, Count("AMT_RemoteAccessPolicyRule"));
            Assert.Equal("corp.localdomain", AmtSut.Read("AMT_EnvironmentDetectionSettingData", null, "DetectionStrings"));
        }

        [Fact]
        public void ConnectionIsRefusedWhenTheOsMayNotStartIt()
        {
            var sut = AmtSut.Entity();
            Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "AddUserInitiatedTriggerToNewMpServerOld", out RecordsLogger log,
                ("ConfigMeEntity", sut), ("ConfigMeBlock", sut.MeBlock), ("AccessInfo", "127.0.0.1"), ("Port", (ushort)4433), ("UserPermission", "RequireConsentAlways")), AmtSut.Text(log));
            try
            {
                Assert.Equal("32771", AmtSut.Read("AMT_UserInitiatedConnectionService", null, "EnabledState"));
                Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "ChangeUserInterfaceState", out log, ("ConfigMeBlock", sut.MeBlock), ("RequestedState", UserInterfacesMode.DisableBiosAndOs)));
                Assert.Equal("32768", AmtSut.Read("AMT_UserInitiatedConnectionService", null, "EnabledState"));
                Assert.False(AmtSut.Run(typeof(TBRemoveRemoteAccess), "OpenUserInitiatedConnection", out log, ("ConfigMeEntity", sut)));
                Assert.False(AmtSut.Run(typeof(TBRemoveRemoteAccess), "VerifyRemoteAccessConnectionStatus", out log, ("ConfigMeEntity", sut), ("ConnectionStatus", "Connected")));

                // Cleaning the environment detection leaves no detection strings.
                Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "ConfiguringEnvironmentDetection", out log, ("ConfigMeBlock", sut.MeBlock), ("CleanEnvironmentDetection", true)));
                Assert.True(AmtSut.Block().GetWsmanConnection().NewReference(CimClassesUtils.GetQueryString("AMT_EnvironmentDetectionSettingData")).Get()
                    .GetProperty("DetectionStrings").IsNull);
            }
            finally
            {
                Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "RemoveRemoteAccess", out log, ("ConfigMeEntity", sut)));
                Assert.Equal(0, Count("AMT_ManagementPresenceRemoteSAP"));
            }
        }
    }
}
