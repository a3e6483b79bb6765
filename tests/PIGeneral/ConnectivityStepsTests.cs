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

        [Fact]
        public void WithoutAHostNetworkTheNegativePingOfBothPingsTheMe()
        {
            // A SUT whose host has no network configured; its ME (127.0.0.1) answers.
            Assert.False(Tests.Amt.AmtSut.Run(typeof(global::PIGeneral.NegativePing), "NegativePing", out var log,
                ("ConfigMeBlock", Tests.PIPower.Packages.Sut().MeBlock), ("ConfigSystemBlock", new ConfigCore.DataStructure.Blocks.SystemBlock()),
                ("PingDestination", Utils.Pinger.PingDestination.Both), ("Timeout", 2000.0)), "negative ping of an answering ME");
        }
    }
}
