using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Amt;
using APSCommon.General;
using Intel.PeTS.TDK;
using lanmeNia;
using NALWIN;
using Xunit;

namespace Tests.PIPower
{
    /// <summary>
    /// PIPower's packages run through TestCaseManager on the test SUT of 011 with its power box
    /// (the APS_Software stand-in) as its power provider and its AMT (the HLAPI stand-in) at
    /// 127.0.0.1. The box's readings are refreshed meanwhile, as the main window's status bar does.
    /// </summary>
    [Collection("ConfigRepository")]
    public class PowerStepsTests
    {
        private static List<ILogicTestBlock> Run(string package, string boxState)
        {
            return Packages.RunOnPowerBox("PIPower", package, "PIPower", boxState);
        }

        [Fact]
        public void PowerSourceAndButtonsMoveTheSutAndTheChecksSeeIt()
        {
            var steps = Run("PowerSteps.pkg", "");

            Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
        }

        [Fact]
        public void StatesNotReachedAndASutThatAnswersPingFail()
        {
            var steps = Run("NotReached.pkg", "");

            string log = Packages.Log(steps);
            Assert.True(steps[0].IsPass && steps[3].IsPass && steps[4].IsPass, log);
            Assert.False(steps[1].IsPass, "S3 read once (no timeout) while the SUT runs: " + log);
            Assert.False(steps[2].IsPass, "connected standby presumed of a SUT that answers ping: " + log);
            Assert.False(steps[5].IsPass, "S0 read once (no timeout) while the SUT is off: " + log);
        }

        [Fact]
        public void PowerPackageTogglesRemoteControlPowersTheSutOffUpAndToStandbyAndSetsTheLinkPolicy()
        {
            var steps = Run("RemoteControl.pkg", "");

            string log = Packages.Log(steps);
            Assert.Contains("Current Power Package: AC - AC", log);
            Assert.Contains("Current Power Package: DC - DC", log);
            Assert.True(steps.Where((step, i) => i != 5 && i != 8).All(step => step.IsPass), log);
            Assert.False(steps[5].IsPass, "a second power off of a SUT that is off");
            Assert.False(steps[8].IsPass, "the ME answering while it is polled to stop");
            // The last link policy set (LP3, enabled in S0 and Sx on AC) is the AMT's.
            Assert.Equal("3", Packages.Sut().MeBlock.GetWsmanConnection().NewReference(CimClassesUtils.GetQueryString("AMT_WiFiPortConfigurationService", null)).Get().GetProperty("WiFiLinkPolicy")?.ToString());
        }

        [Fact]
        public void StatesThePowerRulesExpectAndBaseStateFromG3()
        {
            var steps = Packages.RunOnTigerLakePowerBox("PIPower", "BaseState.pkg", "PIPower", "");

            string log = Packages.Log(steps);
            Assert.True(steps.Where((step, i) => i != 4).All(step => step.IsPass), log);
            Assert.False(steps[4].IsPass, "S0 expected of a SUT that is off");
            Assert.Contains("Bringing to base Done, meet all requirements", log);
        }

        [Fact]
        public void ASutOnBatteryInG3IsWokenByTheDcCheck()
        {
            var steps = Run("BatteryWake.pkg", "PowerSource=DC\nSystemState=G3");

            string log = Packages.Log(steps);
            Assert.True(steps.Single().IsPass, log);
            Assert.Contains("SUT is in DC mode", log);
        }

        [Fact]
        public void MagicPacketsWakeTheSutsMacAddress()
        {
            var network = Packages.Sut().SystemBlock.OsData.HostNetworks.Default;
            string mac = network.MacAddress;
            network.MacAddress = "00-1B-21-3C-4D-5E";
            // The wake-on-LAN port of this machine (WakeOnLanAddress is not set).
            using (var port = new UdpClient(new IPEndPoint(IPAddress.Loopback, 9)))
            {
                try
                {
                    var steps = Packages.Run("PIPower", "Wake.pkg", "PIPower");

                    Assert.True(steps.Single().IsPass, Packages.Log(steps));
                }
                finally
                {
                    network.MacAddress = mac;
                }
                for (int packet = 0; packet < 3; packet++)
                {
                    IPEndPoint from = null;
                    byte[] data = port.Receive(ref from);
                    Assert.Equal(102, data.Length);
                    Assert.Equal("FF-FF-FF-FF-FF-FF-00-1B-21-3C-4D-5E", BitConverter.ToString(data, 0, 12));
                    Assert.Equal("00-1B-21-3C-4D-5E", BitConverter.ToString(data, 96, 6));
                }
                Assert.Equal(0, port.Available);
            }
        }

        [Fact]
        public void WarmColdAndGlobalResetsWriteTheResetControlRegister()
        {
            // What the platform sees at port CF9 meanwhile; each step writes on a thread of its own two seconds after it ends.
            var written = new List<byte>();
            bool running = true;
            NalwinWrapper.Initialize();
            var platform = new Thread(() =>
            {
                while (running)
                {
                    byte value = 0;
                    Port.ReadPort8(0xCF9, ref value);
                    if (written.Count == 0 || written.Last() != value)
                        written.Add(value);
                    Thread.Sleep(5);
                }
            });
            platform.Start();
            try
            {
                var steps = Packages.Run("PIPower", "Resets.pkg", "PIPower");

                Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
                Thread.Sleep(3000);
            }
            finally
            {
                running = false;
                platform.Join();
                NalwinWrapper.Exit();
            }
            Assert.Equal(new byte[] { 0x06, 0x0E, 0x06 }, written.Skip(written.Count - 3));
        }
    }
}
