using Utils.GlobalParameter;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's command and global-parameter steps in a package run through TestCaseManager:
    /// a command's output and exit code are checked, its output goes into a global parameter
    /// that the next command reads, and a wrong exit code fails its step; a program started in the
    /// background is terminated by name (none of that name is left), and RunProcess starts a
    /// program but fails on a missing one; a command left running is checked for its output and exit
    /// code once it ended.
    /// </summary>
    [Collection("ConfigRepository")]
    public class CommandStepsTests
    {
        [Fact]
        public void CommandOutputGoesThroughAGlobalParameterToTheNextCommandAndProcessesStartAndEnd()
        {
            var steps = PackageRun.Run("CommandSteps.pkg");

            Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
            Assert.Equal("tool version 4.2", GlobalParameterManager.Instance["Tool"].Trim());
            Assert.True(steps[2].IsPass, PackageRun.Log(steps[2]));
            Assert.False(steps[3].IsPass, "CMD with the wrong exit code");
            for (int i = 4; i < 10; i++)
                Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
            Assert.False(steps[10].IsPass, "RunProcess of a missing program");
            Assert.True(steps[12].IsPass, PackageRun.Log(steps[12]));
        }
    }
}
