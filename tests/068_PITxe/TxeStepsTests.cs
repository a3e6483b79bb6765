using System.Linq;
using Tests.PIPower;
using Xunit;

namespace Tests.PITxe
{
    /// <summary>
    /// PITxe's steps as packages through TestCaseManager on the test SUT of 011 and its power box.
    /// </summary>
    [Collection("ConfigRepository")]
    public class TxeStepsTests
    {
        [Fact]
        public void BringToBaseStatePowersTheSutOnFromS5()
        {
            var steps = Packages.RunOnPowerBox("068_PITxe", "BaseState.pkg", "PITxe", "SystemState=S5\n");

            Assert.True(steps.Single().IsPass, Packages.Log(steps));
            Assert.Contains("Performing Short Power Button", Packages.Log(steps));
        }
    }
}
