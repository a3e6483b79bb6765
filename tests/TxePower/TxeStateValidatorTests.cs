using System;
using APSCommon.General;
using PetsPowerDataStructure;
using PowerDataStructure;
using Tests.Power;
using TxePower;
using Xunit;

namespace Tests.TxePower
{
    /// <summary>
    /// Expected system and deep-sleep states of a TXE platform after a power operation, against
    /// the power source the box reports.
    /// </summary>
    [Collection("PowerProvider")]
    public class TxeStateValidatorTests
    {
        [Fact]
        public void ExpectedStateFollowsTheBoxPowerSourceAndG3Support()
        {
            var validator = new TxeStateValidator(PlatformVersion.APL);
            using (new PowerBox("PowerSource=DC\n"))
            {
                PowerBox.Configure(PowerProviderType.APS3);
                PowerSource source;
                Assert.Equal(new[] { Tuple.Create(SystemState.S5, DeepSleepState.DS5) },
                    validator.ExpectedState(PowerOperation.S4, false, out source));
                Assert.Equal(PowerSource.DC, source);

                // With G3 on S4/S5 every matching rule is expected.
                Assert.Equal(new[] { Tuple.Create(SystemState.S5, DeepSleepState.DS5), Tuple.Create(SystemState.G3, DeepSleepState.NoActiveDeepSleep) },
                    validator.ExpectedState(PowerOperation.S4, true, out source));
            }
        }
    }
}
