using System.Collections.Generic;
using System.Linq;
using System.Threading;
using APSCommon.General;
using Intel.PeTS.TDK;
using lanmeNia;
using NALWIN;
using Xunit;

namespace Tests.PIPower
{
    /// <summary>
    /// PIPower's packages run through TestCaseManager on the test SUT of 011 with its power box
    /// (the APS_Software stand-in) as its power provider and its AMT (the HLAPI stand-in) at
    /// 127.0.0.1. The box's readings are refreshed meanwhile, as the main window's status bar does.
    /// </summary>
    [Collection("ConfigRepository")]
    public class PowerStepsTests
    {
        private static List<ILogicTestBlock> Run(string package, string boxState)
        {
            return Packages.RunOnPowerBox("064_PIPower", package, "PIPower", boxState);
        }

        [Fact]
        public void PowerSourceAndButtonsMoveTheSutAndTheChecksSeeIt()
        {
            var steps = Run("PowerSteps.pkg", "");

            Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
        }

        [Fact]
        public void PowerPackageTogglesRemoteControlPowersTheSutOffAndUpAndTheMeAnswers()
        {
            var steps = Run("RemoteControl.pkg", "");

            string log = Packages.Log(steps);
            Assert.Contains("Current Power Package: AC - AC", log);
            Assert.Contains("Current Power Package: DC - DC", log);
            Assert.True(steps.Where((step, i) => i != 5 && i != 8).All(step => step.IsPass), log);
            Assert.False(steps[5].IsPass, "a second power off of a SUT that is off");
            Assert.False(steps[8].IsPass, "the ME answering while it is polled to stop");
        }

        [Fact]
        public void StatesThePowerRulesExpectAndBaseStateFromG3()
        {
            var platform = Packages.Sut().SystemBlock.PlatformData;
            PlatformVersion version = platform.Platform;
            platform.Platform = PlatformVersion.TigerLake;
            try
            {
                var steps = Run("BaseState.pkg", "");

                string log = Packages.Log(steps);
                Assert.True(steps.Where((step, i) => i != 4).All(step => step.IsPass), log);
                Assert.False(steps[4].IsPass, "S0 expected of a SUT that is off");
                Assert.Contains("Bringing to base Done, meet all requirements", log);
            }
            finally
            {
                platform.Platform = version;
            }
        }

        [Fact]
        public void WarmResetWritesTheResetControlRegister()
        {
            var steps = Packages.Run("064_PIPower", "Resets.pkg", "PIPower");

            Assert.True(steps.Single().IsPass, Packages.Log(steps));
            // The step writes on a thread of its own two seconds after it ends.
            Thread.Sleep(3000);
            byte value = 0;
            NalwinWrapper.Initialize();
            try
            {
                Port.ReadPort8(0xCF9, ref value);
            }
            finally
            {
                NalwinWrapper.Exit();
            }
            Assert.Equal(0x06, value);
        }
    }
}
