using System;
using System.Collections.Generic;
using System.Linq;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using HeciDriver;
using Intel.PeTS.TDK;
using PIManageabilityInfo;
using TestCasesLib;
using PetsPowerDataStructure;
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
        private static List<ILogicTestBlock> RunPackage(string package)
        {
            return AmtSut.RunPackage("PIManageabilityInfo", "PIManageabilityInfo", package, () =>
            {
                // The ME power rules (GetCoreVersion asks them whether the ME is on) are per platform,
                // and GetCoreVersion asks the SUT's power box (the APS stand-in) for the system state.
                ConfigRepository.Instance.GetEntityByName("ConfigTestSut").SystemBlock.PlatformData.Platform = PlatformVersion.TigerLake;
                using (new Tests.Power.PowerBox("SystemState=S0\nPowerSource=AC\n"))
                {
                    Tests.Power.PowerBox.Configure(PowerProviderType.APS3);
                    TestCaseManager.Instance.Exec();
                }
            });
        }

        [Fact]
        public void InformationStepsPassOnTheStandIn()
        {
            var steps = RunPackage("ManageabilityInfo.pkg");
            foreach (var step in steps)
                Assert.True(step.IsPass, AmtSut.Log(step));
            // The local account that the HECI stand-in gives is used for the loopback WS-Man read.
            Assert.Contains("Admin control mode", AmtSut.Log(steps.Single(s => s.Fullname == "PIManageabilityInfo.GetProvisioningState")));
            Assert.Contains("Version: 15.0.25.2008", AmtSut.Log(steps.Single(s => s.Fullname == "PIManageabilityInfo.GetCoreVersion")));
            Assert.Contains("AMT core version is: 15.0.25.2008", AmtSut.Log(steps.Single(s => s.Fullname == "PIManageabilityInfo.GetAmtCoreVersion")));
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
