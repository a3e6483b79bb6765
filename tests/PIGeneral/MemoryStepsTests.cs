using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's physical-memory steps in a package run through TestCaseManager, on the NAL
    /// driver stand-in's memory.
    /// </summary>
    [Collection("ConfigRepository")]
    public class MemoryStepsTests
    {
        [Fact]
        public void WrittenRegisterReadsBackAndPollingEndsOnItsValue()
        {
            var steps = PackageRun.Run("MemorySteps.pkg");

            for (int i = 0; i < 4; i++)
                Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
            Assert.False(steps[4].IsPass, "polling for a value the register never takes");
        }

        [Fact]
        public void WrittenFieldIsCheckedAgainstTheSameFieldOfTheValue()
        {
            var steps = PackageRun.Run("MemoryField.pkg");

            Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
            Assert.Contains("Register SCRATCH has a value A5.", PackageRun.Log(steps[0]));
        }
    }
}
