using Common;
using Xunit;

namespace Tests.CPU
{
    /// <summary>
    /// The CPU names PreCheck and the Bluetooth factor accept by name alone.
    /// </summary>
    public class CPUUtilsTests
    {
        [Theory]
        [InlineData("Intel(R) Core(TM) i7-8650U CPU @ 1.90GHz")]
        [InlineData("Intel(R) Xeon(R) CPU E3-1505M v6 @ 3.00GHz")]
        [InlineData("Intel(R) Xeon(R) E-2176M CPU @ 2.70GHz")]
        public void SupportedCpuNamesAreGood(string name)
        {
            Assert.True(CPUUtils.IsGoodCPU(name));
        }

        [Fact]
        public void PreProductionCpusAreRecognised()
        {
            Assert.True(CPUUtils.IsPreProductionCPU("Genuine Intel(R) CPU 0000 @ 2.00GHz"));
            Assert.False(CPUUtils.IsPreProductionCPU("Intel(R) Core(TM) i7-8650U CPU @ 1.90GHz"));
        }
    }
}
