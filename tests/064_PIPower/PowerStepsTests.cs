using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Tests.Power;
using Xunit;
using ApsDriver = Power.ApsPowerProvider.ApsPowerProvider;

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
            var aps = Packages.Sut().DeviceBlock.Aps;
            PowerProviderType type = aps.ProviderType;
            using (new PowerBox(boxState))
            {
                aps.ProviderType = PowerProviderType.APS3;
                PowerBox.Configure(PowerProviderType.APS3);
                bool running = true;
                var statusBar = new Thread(() => { while (running) { ApsDriver.UpdateSystemSignals(); Thread.Sleep(100); } }) { IsBackground = true };
                statusBar.Start();
                try
                {
                    return Packages.Run("064_PIPower", package, "PIPower");
                }
                finally
                {
                    running = false;
                    statusBar.Join();
                    aps.ProviderType = type;
                }
            }
        }

        [Fact]
        public void PowerSourceAndButtonsMoveTheSutAndTheChecksSeeIt()
        {
            var steps = Run("PowerSteps.pkg", "");

            Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
        }

        [Fact]
        public void PowerPackageTogglesAndRemoteControlPowersTheSutOffAndUp()
        {
            var steps = Run("RemoteControl.pkg", "");

            string log = Packages.Log(steps);
            Assert.Contains("Current Power Package: AC - AC", log);
            Assert.Contains("Current Power Package: DC - DC", log);
            Assert.True(steps.Where((step, i) => i != 5).All(step => step.IsPass), log);
            Assert.False(steps[5].IsPass, "a second power off of a SUT that is off");
        }
    }
}
