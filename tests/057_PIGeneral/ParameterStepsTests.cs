using System;
using Utils;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's string, conversion, hash, comparison, register and parameter steps in a package
    /// run through TestCaseManager, each reading the output of an earlier one.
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
            foreach (int i in new[] { 9, 10, 12, 13, 14 })
                Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
            Assert.Contains("Merge result: 8 MB", PackageRun.Log(steps[9]));
            Assert.Contains("Operation result:  8", PackageRun.Log(steps[10]));
            Assert.False(steps[11].IsPass, "12 taken for equal to 10");
            Assert.Contains("Get Global Parameter Board value to rvp", PackageRun.Log(steps[13]));
            Assert.Contains("Value of DediProgToolPath is " + AutomationParameters.Instance.GetValuesBySectionAndName("ImageOptions", "DediProgToolPath"), PackageRun.Log(steps[14]));
        }
    }
}
