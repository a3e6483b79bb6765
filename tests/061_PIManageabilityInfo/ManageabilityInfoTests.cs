using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using HeciDriver;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using PIManageabilityInfo;
using TestCasesLib;
using TestSetPluginsInterface;
using PetsPowerDataStructure;
using Utils.Configuration;
using APSCommon.General;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// 061's information steps in a package run through TestCaseManager against the AMT stand-in
    /// (amt.ini) and the HECI stand-in (me.ini), the SUT being the test SUT at 127.0.0.1.
    /// </summary>
    [Collection("ConfigRepository")]
    public class ManageabilityInfoTests
    {
        private static string Log(ILogicTestBlock step)
        {
            return step.Fullname + ": " + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }

        private static ITestCase RunPackage(string package)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            // The ME power rules (GetCoreVersion asks them whether the ME is on) are per platform.
            ((SystemEntity)ConfigRepository.Instance.GetEntityByName("ConfigTestSut")).SystemBlock.PlatformData.Platform = PlatformVersion.TigerLake;
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIManageabilityInfo"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "061_PIManageabilityInfo", package));
            // GetCoreVersion asks the SUT's power box (the APS stand-in) whether the ME is on.
            using (new Tests.Power.PowerBox("SystemState=S0\nPowerSource=AC\n"))
            {
                Tests.Power.PowerBox.Configure(PowerProviderType.APS3);
                manager.Exec();
            }
            return manager.TestCases.Single();
        }

        [Fact]
        public void InformationStepsPassOnTheStandIn()
        {
            ITestCase test = RunPackage("ManageabilityInfo.pkg");
            foreach (var step in test.TestBlocks)
                Assert.True(step.IsPass, Log(step));
            // The local account that the HECI stand-in gives is used for the loopback WS-Man read.
            Assert.Contains("Admin control mode", Log(test.TestBlocks.Single(s => s.Fullname == "PIManageabilityInfo.GetProvisioningState")));
            Assert.Contains("Version: 16.1.25.2008", Log(test.TestBlocks.Single(s => s.Fullname == "PIManageabilityInfo.GetCoreVersion")));
        }

        [Fact]
        public void ChecksAgainstOtherValuesFail()
        {
            Assert.False(AmtSut.Run(typeof(GetInterfaces), "VerifyAMTIPv4Mode", out RecordsLogger log, ("ConfigMeEntity", AmtSut.Entity()), ("ConfigMode", "Static")));
            Assert.Contains(log.Records, r => r.Result.Contains("current AMT IPv4 configuration mode is DHCP"));
            Assert.False(AmtSut.Run(typeof(GetInterfaces), "VerifyLastBootReason", out log, ("ConfigMeBlock", AmtSut.Block()), ("ReasonDetails", "Watchdog")));
            MeFirmware.State["FwEnabledFeatures"] = "0";
            try
            {
                Assert.False(AmtSut.Run(typeof(GetInterfaces), "VerifyFeatureSupportedInFw", out log, ("RequestedFeature", "MEDAL")));
                Assert.Equal("Failure", log.Records.Last().Result);
            }
            finally
            {
                MeFirmware.State["FwEnabledFeatures"] = "0x00200000";
            }
            // Without the local account read first, the provisioning state step refuses to run.
            Assert.Throws<Exception>(() => AmtSut.Run(typeof(GetInterfaces), "GetProvisioningState", out log, ("ConfigMeEntity", AmtSut.Entity())));
        }
    }
}
