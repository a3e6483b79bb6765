using System;
using Utils;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's string, conversion, hash, comparison, register and parameter steps in a package
    /// run through TestCaseManager, each reading the output of an earlier one; the path of a platform's
    /// tool (SupportedPlatforms.xml).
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

        [Fact]
        public void TextIsSearchedWithTheCompareModeLeftEmpty()
        {
            var steps = PackageRun.Run("CompareText.pkg");

            Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
            Assert.True(steps[1].IsPass, PackageRun.Log(steps[1]));
        }

        [Fact]
        public void CompareSetForTheFirstIterationIsSkippedOnTheNext()
        {
            var steps = PackageRun.Run("CompareFirstIteration.pkg");

            Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
            Assert.Equal(Intel.PeTS.TDK.Status.Skip, steps[0].CurrentStatus);
        }

        [Fact]
        public void ToolPathIsThatOfThePlatformsTool()
        {
            var platform = Tests.PIPower.Packages.Sut().SystemBlock.PlatformData;
            platform.PlatformID = "TGL";
            try
            {
                var steps = PackageRun.Run("ToolPath.pkg");

                Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
                Assert.Contains(@"Getting FIT Tool Path of Platform TGL Success. Path : .\fitc.exe", PackageRun.Log(steps[0]));
                Assert.False(steps[1].IsPass, "a tool the platform does not list");
                Assert.Contains("Failed to get Path of MEInfo tool", PackageRun.Log(steps[1]));
            }
            finally
            {
                platform.PlatformID = null;
            }
        }
    }
}
