using System.Collections.Generic;
using System.Linq;
using System.Xml;
using EasyHiWrapper;
using Xunit;

namespace Tests.EasyHi
{
    // The ME host-interface commands through the wrapper, against the EasyHI stand-in and its command
    // file (bin/Extensions/Bin/EasyHi/default.bin).
    public class EasyHiManagerTests
    {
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
                Assert.Equal(16u, EasyHiManager.MajorVersion);
                Dictionary<string, XmlNode> first = EasyHiManager.Invoke(new List<HiCommand> { closeFw, openFw, version, openInterface, close });
                Assert.Equal("MRC_GET_VERSION_DETAILED", EasyHiManager.GetCommandDetails(version).FriendlyName);
                Assert.Equal(new[] { "MECP_STATUS_SESSION_NOT_OPEN", "MECP_STATUS_SUCCESS", "MECP_STATUS_SUCCESS", "MECP_STATUS_SUCCESS", "MECP_STATUS_SUCCESS" },
                    new[] { "0x6", "0x2", "0x1", "0x3", "0x5" }.Select(id => Status(first[id])));
                Assert.Contains("<FwVersion>16.0</FwVersion>", EasyHiManager.XmlToString(first["0x1"]));
                // The session was closed: the interface can't be opened without a new one.
                Assert.Equal("MECP_STATUS_SESSION_NOT_OPEN", Status(EasyHiManager.Invoke(new List<HiCommand> { openInterface })["0x3"]));
            }
        }
    }
}
