using System.Linq;
using Utils.ResultsLog;
using Xunit;
using PIHardwareAsset;

namespace Tests.Amt
{
    /// <summary>
    /// 058's steps read the AMT's hardware asset tables (the stand-in's, from amt.ini) and compare
    /// the reports of two runs: a package through TestCaseManager on the test SUT (127.0.0.1).
    /// </summary>
    [Collection("ConfigRepository")]
    public class PIHardwareAssetTests
    {
        private static string Cpus()
        {
            var step = new TBCPUs { ConfigMeBlock = AmtSut.Block() };
            IResultLogger logger = new RecordsLogger();
            Assert.True(step.Exec(ref logger));
            return step.OutputCPUs;
        }

        [Fact]
        public void TablesReadTwiceCompareEqualAndTheVproTableIsRead()
        {
            var steps = AmtSut.RunPackage("PIHardwareAsset", "PIHardwareAsset", "HardwareAsset.pkg");

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Contains("Family = Core_i7", AmtSut.Log(steps[0]));
            Assert.Contains("Results of first BIOS read and second BIOS read are equal", AmtSut.Log(steps[5]));
            Assert.Contains("VA_Version = NotDisabled, Raw_VA_Version = 3", AmtSut.Log(steps[6]));
        }

        [Fact]
        public void DifferingCpuReportsDoNotCompareEqual()
        {
            string first = Cpus();
            Assert.True(AmtSut.Run(typeof(TBCPUs), "CompareCPUResults", out RecordsLogger log, ("FirstCompared", first + "\n"), ("SecondCompared", first)), AmtSut.Text(log));
            Assert.False(AmtSut.Run(typeof(TBCPUs), "CompareCPUResults", out log,
                ("FirstCompared", first), ("SecondCompared", first.Replace("Core_i7", "Core_i5"))));
        }
    }
}
