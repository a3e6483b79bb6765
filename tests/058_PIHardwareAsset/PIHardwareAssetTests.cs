using Utils.ResultsLog;
using Xunit;
using PIHardwareAsset;

namespace Tests.Amt
{
    /// <summary>
    /// 058's steps read the AMT's hardware asset tables (the stand-in's, from amt.ini) and compare
    /// the reports of two runs.
    /// </summary>
    [Collection("Amt")]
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
        public void TwoReadsOfTheCpuTableCompareEqual()
        {
            string first = Cpus();
            Assert.Contains("Family = Core_i7", first);
            Assert.Contains("UpgradeInformation = LGA1155", first);
            Assert.True(AmtSut.Run(typeof(TBCPUs), "CompareCPUResults", out RecordsLogger log,
                ("FirstCompared", first + "\n"), ("SecondCompared", Cpus())), AmtSut.Text(log));
            Assert.False(AmtSut.Run(typeof(TBCPUs), "CompareCPUResults", out log,
                ("FirstCompared", first), ("SecondCompared", first.Replace("Core_i7", "Core_i5"))));
        }

        [Fact]
        public void VproTableReportsNestedCapabilities()
        {
            Assert.True(AmtSut.Run(typeof(TBCPUs), "VproVerificationTable", out RecordsLogger log, ("ConfigMeBlock", AmtSut.Block())), AmtSut.Text(log));
            Assert.Contains(log.Records, r => r.Result != null && r.Result.Contains("VA_Version = NotDisabled, Raw_VA_Version = 3"));
        }
    }
}
