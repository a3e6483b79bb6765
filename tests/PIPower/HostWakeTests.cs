using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ConfigCore.ConfigEngine;
using Microsoft.Win32;
using RemoteUtils;
using Tests.Agent;
using Utils.RegistryHandler;
using Xunit;

namespace Tests.PIPower
{
    /// <summary>
    /// The host-wake steps as packages through TestCaseManager, run on the SUT by its agent: their
    /// batch files run in the command shell stand-in with the ipconfig and powercfg stand-ins (found
    /// on the agent's PATH beside the plug-ins), which list the adapters of a network folder of the
    /// test's own (NET_SYSFS): one that can wake the machine, whose driver settings are a class key of
    /// this machine's registry. The adapter is none of this machine's interfaces, so no step restarts one.
    /// </summary>
    [Collection("ConfigRepository")]
    public class HostWakeTests : IDisposable
    {
        private const string AdapterClass = @"SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002BE10318}";
        private static readonly string[] Names = { "*WakeOnMagicPacket", "*WakeOnPattern", "*PMARPOffload", "*PMNSOffload", "PnPCapabilities" };
        private readonly string _adapter = "wol" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _net = Path.Combine(Path.GetTempPath(), "net-" + Guid.NewGuid().ToString("N"));
        private readonly string _path = Environment.GetEnvironmentVariable("PATH");

        public HostWakeTests()
        {
            AddAdapter(_adapter, "0", "1", "0", "0", 272);
            Environment.SetEnvironmentVariable("NET_SYSFS", _net);
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + ":" + _path);
        }

        /// <summary>An adapter of the test's network folder that can wake the machine, with its driver settings.</summary>
        private void AddAdapter(string name, string wakeOnMagicPacket, string wakeOnPattern, string arpOffload, string nsOffload, int pnpCapabilities)
        {
            string device = Path.Combine(_net, name, "device", "power");
            Directory.CreateDirectory(device);
            File.WriteAllText(Path.Combine(device, "wakeup"), "disabled\n");
            File.WriteAllText(Path.Combine(_net, name, "address"), "00:1b:21:3c:4d:5e\n");
            File.WriteAllText(Path.Combine(_net, name, "operstate"), "up\n");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AdapterClass + "\\" + name))
            {
                key.SetValue("DriverDesc", name);
                key.SetValue("*WakeOnMagicPacket", wakeOnMagicPacket);
                key.SetValue("*WakeOnPattern", wakeOnPattern);
                key.SetValue("*PMARPOffload", arpOffload);
                key.SetValue("*PMNSOffload", nsOffload);
                key.SetValue("PnPCapabilities", pnpCapabilities);
                key.Flush(); // for the agent, which reads the registry anew
            }
        }

        /// <summary>The adapter's settings as the agent reads them, once the step's thread has written them.</summary>
        private string[] SettingsOnceWritten(AgentFixture agent, params string[] expected)
        {
            string[] settings = null;
            var watch = Stopwatch.StartNew();
            do
            {
                Thread.Sleep(200);
                new PETSServicesClient(agent.Sut).Using<IRegistry>(proxy =>
                    settings = Names.Select(name => proxy.GetValueFromRegistry(@"HKEY_LOCAL_MACHINE\" + AdapterClass + "\\" + _adapter, name, out string error)).ToArray());
            }
            while (!settings.SequenceEqual(expected) && watch.Elapsed < TimeSpan.FromSeconds(20));
            return settings;
        }

        [Fact]
        public void WakeOnLanIsEnabledThenDisabledInTheDriverSettingsOfTheAdapterThatCanWake()
        {
            // An agent of its own, started with the test's PATH and network folder; the SUTs another
            // agent's fixture loaded would have the same names (other tests add theirs back).
            ForgetAgentSuts();
            using (var agent = new AgentFixture())
            try
            {
                var steps = Packages.Run("PIPower", "HostWakeEnable.pkg", "PIPower", Packages.AgentSut(agent));

                Assert.True(steps.Single().IsPass, Packages.Log(steps));
                Assert.Contains("Wake on Magic Packet Disabled, change is required", Packages.Log(steps));
                Assert.Equal(new[] { "1", "0", "1", "1", "256" }, SettingsOnceWritten(agent, "1", "0", "1", "1", "256"));

                steps = Packages.Run("PIPower", "HostWakeDisable.pkg", "PIPower", Packages.AgentSut(agent));

                Assert.True(steps.Single().IsPass, Packages.Log(steps));
                Assert.Contains("Wake on Magic Packet Enabled, change is required", Packages.Log(steps));
                Assert.Equal(new[] { "0", "0", "1", "1", "272" }, SettingsOnceWritten(agent, "0", "0", "1", "1", "272"));
            }
            finally
            {
                ForgetAgentSuts();
            }
        }

        [Fact]
        public void WakeOnLanIsEnabledThoughAnAdapterListedAfterItNeedsNoChange()
        {
            // Listed after the test's adapter (ipconfig lists them by name), already set as the step sets them.
            string ready = "zwol" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddAdapter(ready, "1", "0", "1", "1", 256);
            ForgetAgentSuts();
            using (var agent = new AgentFixture())
            try
            {
                var steps = Packages.Run("PIPower", "HostWakeEnable.pkg", "PIPower", Packages.AgentSut(agent));

                Assert.True(steps.Single().IsPass, Packages.Log(steps));
                Assert.Equal(new[] { "1", "0", "1", "1", "256" }, SettingsOnceWritten(agent, "1", "0", "1", "1", "256"));
            }
            finally
            {
                ForgetAgentSuts();
                Registry.LocalMachine.DeleteSubKeyTree(AdapterClass + "\\" + ready, false);
            }
        }

        [Fact]
        public void WakeOnLanIsDisabledThoughAnAdapterListedAfterItNeedsNoChange()
        {
            // Listed after the test's adapter (ipconfig lists them by name), already set as the step sets them.
            string ready = "zwol" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddAdapter(ready, "0", "0", "1", "1", 272);
            ForgetAgentSuts();
            using (var agent = new AgentFixture())
            try
            {
                var steps = Packages.Run("PIPower", "HostWakeDisable.pkg", "PIPower", Packages.AgentSut(agent));

                Assert.True(steps.Single().IsPass, Packages.Log(steps));
                Assert.Equal(new[] { "0", "0", "1", "1", "272" }, SettingsOnceWritten(agent, "0", "0", "1", "1", "272"));
            }
            finally
            {
                ForgetAgentSuts();
                Registry.LocalMachine.DeleteSubKeyTree(AdapterClass + "\\" + ready, false);
            }
        }

        private static void ForgetAgentSuts() => ConfigRepository.Instance.AllEntities.RemoveAll(sut => sut.UniqueName.StartsWith("Agent"));

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", _path);
            Environment.SetEnvironmentVariable("NET_SYSFS", null);
            Registry.LocalMachine.DeleteSubKeyTree(AdapterClass + "\\" + _adapter, false);
            Directory.Delete(_net, true);
        }
    }
}
