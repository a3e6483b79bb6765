using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using APSCommon.General;
using EasyHiWrapper;
using Tests.Agent;
using Tests.PIPower;
using Xunit;

namespace Tests.EasyHi
{
    // The ME host-interface commands through the wrapper, against the EasyHI stand-in and its command
    // file (bin/Extensions/Bin/EasyHi/default.bin). The opened RNDIS interface adds its adapter to the
    // WMI stand-in, here a copy of bin/wmi.ini of the test's own.
    [Collection("ConfigRepository")]
    public class EasyHiManagerTests : IClassFixture<AgentFixture>, IDisposable
    {
        private readonly AgentFixture _agent;
        private readonly string _wmi = Path.Combine(Path.GetTempPath(), "easyhi-wmi-" + Guid.NewGuid().ToString("N") + ".ini");

        public EasyHiManagerTests(AgentFixture agent)
        {
            _agent = agent;
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi.ini"), _wmi);
            Environment.SetEnvironmentVariable("WMI_STATE", _wmi);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_STATE", null);
            File.Delete(_wmi);
        }

        private static string Status(XmlNode reply)
        {
            return reply.SelectSingleNode("Status").InnerText;
        }

        [Fact]
        public void RndisCommandBatchAnswersFromTheFirmwareSessionState()
        {
            var details = new Dictionary<string, object> { { "ChannelId", 0 } };
            var closeFw = new HiCommand("0x6", HiClient.MRC.ToString(), details);
            var openFw = new HiCommand("0x2", HiClient.MRC.ToString(), details);
            var version = new HiCommand("0x1", HiClient.MRC.ToString());
            var openInterface = new HiCommand("0x3", HiClient.MRC.ToString(), details);
            var close = new HiCommand("0x5", HiClient.MRC.ToString(), details);
            using (new EasyHiManager())
            {
                Assert.Equal(15u, EasyHiManager.MajorVersion);
                Dictionary<string, XmlNode> first = EasyHiManager.Invoke(new List<HiCommand> { closeFw, openFw, version, openInterface, close });
                Assert.Equal("MRC_GET_VERSION_DETAILED", EasyHiManager.GetCommandDetails(version).FriendlyName);
                Assert.Equal(new[] { "MECP_STATUS_SESSION_NOT_OPEN", "MECP_STATUS_SUCCESS", "MECP_STATUS_SUCCESS", "MECP_STATUS_SUCCESS", "MECP_STATUS_SUCCESS" },
                    new[] { "0x6", "0x2", "0x1", "0x3", "0x5" }.Select(id => Status(first[id])));
                Assert.Contains("<FwVersion>15.0</FwVersion>", EasyHiManager.XmlToString(first["0x1"]));
                // The session was closed: the interface can't be opened without a new one.
                Assert.Equal("MECP_STATUS_SESSION_NOT_OPEN", Status(EasyHiManager.Invoke(new List<HiCommand> { openInterface })["0x3"]));
            }
        }

        [Fact]
        public void DisposingOneManagerKeepsTheHandleOfAnotherInUse()
        {
            var version = new HiCommand("0x1", HiClient.MRC.ToString());
            using (new EasyHiManager())
            {
                new EasyHiManager().Dispose();
                Assert.Equal("MECP_STATUS_SUCCESS", Status(EasyHiManager.Invoke(new List<HiCommand> { version })["0x1"]));
            }
        }

        [Fact]
        public void MeRndisAdapterIsCreatedAndFoundAmongTheHostDevices()
        {
            // A Tiger Lake whose ME firmware (15.x, from the MEInfo stand-in over the agent started on
            // 127.0.0.1) is newer than 10, so the interface is opened too.
            _agent.OnTigerLake(() =>
            {
                var steps = Packages.Run("EasyHiWrapper", "Rndis.pkg", "PIGeneral", Packages.AgentSut(_agent));

                Assert.True(steps.Single().IsPass, Packages.Log(steps));
                Assert.Contains("FW version is: 15.0", Packages.Log(steps));
                Assert.Contains("MRC_OPEN_INTERFACE", Packages.Log(steps));
                Assert.Contains("PASS: the status of the device is: OK", Packages.Log(steps));
            });
        }
    }
}
