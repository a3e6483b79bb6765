using System;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's string, conversion, hash and comparison steps in a package run through
    /// TestCaseManager, each reading the output of an earlier one.
    /// </summary>
    [Collection("ConfigRepository")]
    public class ParameterStepsTests
    {
        [Fact]
        public void StringIsBuiltParsedConvertedHashedAndCompared()
        {
            var steps = PackageRun.Run("ParameterSteps.pkg");

            for (int i = 0; i < 8; i++)
                Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
            Assert.False(steps[8].IsPass, "31 compared as bigger than 31");
        }
    }
}
