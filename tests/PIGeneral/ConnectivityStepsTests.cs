using System;
using System.Diagnostics;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's delay and ping steps in a package run through TestCaseManager against the test
    /// SUT, whose addresses are all 127.0.0.1.
    /// </summary>
    [Collection("ConfigRepository")]
    public class ConnectivityStepsTests
    {
        [Fact]
        public void SutAnswersPingsSoTheNegativePingFails()
        {
            Stopwatch watch = Stopwatch.StartNew();
            var steps = PackageRun.Run("ConnectivitySteps.pkg");

            for (int i = 0; i < 3; i++)
                Assert.True(steps[i].IsPass, PackageRun.Log(steps[i]));
            Assert.False(steps[3].IsPass, "negative ping of an answering host");
            Assert.True(watch.ElapsedMilliseconds >= 300, "delay of 300 ms");
        }
    }
}
