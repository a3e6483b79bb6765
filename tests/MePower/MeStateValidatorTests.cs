using System;
using APSCommon.General;
using ConfigMe.DataStructure.Entiteis;
using MePower.DataStructure;
using MePower.Engine;
using PetsPowerDataStructure;
using PowerDataStructure;
using Tests.Power;
using Xunit;

namespace Tests.MePower
{
    /// <summary>
    /// Expected ME and system states of an ME platform: the power rules of the SUT's platform
    /// (SupportedPlatforms.xml) read against the power source and system state the box reports.
    /// </summary>
    [Collection("PowerProvider")]
    public class MeStateValidatorTests
    {
        private static MeEntity Sut(PlatformSize size = PlatformSize.Consumer)
        {
            var sut = new MeEntity();
            sut.SystemBlock.PlatformData.Platform = PlatformVersion.TigerLake;
            sut.SystemBlock.PlatformData.PlatformType = PlatformType.Desktop;
            sut.MeBlock.MEPlatformSize = size;
            return sut;
        }

        [Fact]
        public void ExpectedPowerStateFollowsTheBoxPowerSource()
        {
            var validator = new MeStateValidator(PlatformVersion.TigerLake);
            using (new PowerBox("PowerSource=DC\n"))
            {
                PowerBox.Configure(PowerProviderType.APS3);
                var onBattery = validator.ExpectedPowerState(PowerOperation.HOST_POWER_DOWN, Sut(), PowerPackage.S3);
                Assert.Equal(new[] { Tuple.Create(SystemState.S5, DeepSleepState.DS5) }, onBattery);
            }
            using (new PowerBox("PowerSource=AC\n"))
            {
                PowerBox.Configure(PowerProviderType.APS3);
                var onAc = validator.ExpectedPowerState(PowerOperation.HOST_POWER_DOWN, Sut(), PowerPackage.S3);
                Assert.Equal(new[] { Tuple.Create(SystemState.S5, DeepSleepState.NoActiveDeepSleep) }, onAc);
            }
        }

        [Fact]
        public void PolicyAndFullFunctionalPickTheRuleSet()
        {
            var validator = new MeStateValidator(PlatformVersion.TigerLake);
            using (new PowerBox("PowerSource=AC\n"))
            {
                PowerBox.Configure(PowerProviderType.APS3);
                // The first rule of the policy wins: S4CSME sleeps to S4, S3 to S3.
                Assert.Equal(SystemState.S4, validator.ExpectedPowerState(PowerOperation.Sx_ENTRY, Sut(), PowerPackage.S4CSME)[0].Item1);
                // Size2 platforms take the S3 policy whatever the package.
                Assert.Equal(SystemState.S3, validator.ExpectedPowerState(PowerOperation.Sx_ENTRY, Sut(PlatformSize.Size2), PowerPackage.S4CSME)[0].Item1);

                var fullFunctional = Sut();
                fullFunctional.SystemBlock.PlatformData.IsFullFunctional = true;
                Assert.Equal(new[] { Tuple.Create(SystemState.S5, DeepSleepState.NoActiveDeepSleep) },
                    validator.ExpectedPowerState(PowerOperation.HOST_POWER_DOWN, fullFunctional, PowerPackage.S3));
            }
        }

        [Fact]
        public void ExpectedMeStateReadsTheSystemState()
        {
            var validator = new MeStateValidator(PlatformVersion.TigerLake);
            using (new PowerBox("SystemState=S0\n"))
            {
                PowerBox.Configure(PowerProviderType.APS3);
                Assert.Equal(Tuple.Create(MeState.ON, MeConnectivity.ON), validator.ExpectedMeState(MeOperation.ME_COMMAND, Sut(), PowerPackage.S3));
                Assert.Equal(Tuple.Create(MeState.ON, MeConnectivity.ON), validator.ExpectedMeState(MeOperation.NONE, Sut(), PowerPackage.S0ix));
                // No rule covers a state change in S0 under the S3 policy.
                Assert.Throws<Exception>(() => validator.ExpectedMeState(MeOperation.SYSTEM_STATE_CHANGE, Sut(), PowerPackage.S3));
            }
            using (new PowerBox("SystemState=S3\n"))
            {
                PowerBox.Configure(PowerProviderType.APS3);
                Assert.Equal(Tuple.Create(MeState.OFF, MeConnectivity.OFF), validator.ExpectedMeState(MeOperation.NONE, Sut(), PowerPackage.S3));
            }
        }

        [Fact]
        public void UnsupportedPlatformIsRefused()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new MeStateValidator(PlatformVersion.vPro7));
        }
    }
}
