// Stand-in for EasyHI's EasyHIapi: loads the command file it is given (XML: the firmware's version and
// image type, and per client the commands' ids and friendly names) and answers the commands of the
// ME's MRC (RNDIS) and GEN clients from the firmware state it keeps: a firmware session per channel,
// which opening the network interface needs; the opened interface enumerates on the host as the ME's RNDIS
// network adapter (a Win32_PnPEntity of the WMI stand-in). Each reply is an XML element named after the command holding Status.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Xml;

namespace EasyHI
{
    public class EasyHIapi : IDisposable
    {
        private const string Success = "MECP_STATUS_SUCCESS", NotOpen = "MECP_STATUS_SESSION_NOT_OPEN", Unsupported = "MECP_STATUS_NOT_SUPPORTED";
        private static readonly HashSet<int> FwSessions = new HashSet<int>();
        private readonly XmlDocument _commands = new XmlDocument();
        private bool _disposed;

        public EasyHIapi(string commandFile)
        {
            if (!File.Exists(commandFile))
                throw new FileNotFoundException("Command file not found.", commandFile);
            _commands.Load(commandFile);
            FwMajorVersion = uint.Parse(_commands.DocumentElement.GetAttribute("FwMajorVersion"));
            FwMinorVersion = uint.Parse(_commands.DocumentElement.GetAttribute("FwMinorVersion"));
        }

        public uint FwMajorVersion { get; }

        public uint FwMinorVersion { get; }

        public CommandDetails GetCommandDetails(string client, CmdId id)
        {
            XmlElement command = Commands(client).FirstOrDefault(c => Convert.ToUInt32(c.GetAttribute("Id"), 16) == (uint)id);
            if (command == null)
                throw new ArgumentException(string.Format("Command 0x{0:X} not found for client {1}.", (uint)id, client));
            return new CommandDetails(command.GetAttribute("Name"));
        }

        public XmlNode Invoke(string client, string name)
        {
            return Invoke(client, name, null);
        }

        public XmlNode Invoke(string client, string name, Dictionary<string, object> args)
        {
            if (_disposed)
                throw new ObjectDisposedException("EasyHIapi");
            if (!Commands(client).Any(c => c.GetAttribute("Name") == name))
                throw new ArgumentException("Command " + name + " not found for client " + client + ".");
            int channel = args != null && args.ContainsKey("ChannelId") ? Convert.ToInt32(args["ChannelId"], CultureInfo.InvariantCulture) : 0;
            XmlElement reply = new XmlDocument().CreateElement(name);
            string status = Success;
            lock (FwSessions)
            {
                switch (name)
                {
                    case "MRC_GET_VERSION_DETAILED":
                        Add(reply, "FwVersion", FwMajorVersion + "." + FwMinorVersion);
                        break;
                    case "MRC_OPEN_FW_SESSION":
                        FwSessions.Add(channel);
                        break;
                    case "MRC_OPEN_INTERFACE":
                        if (!FwSessions.Contains(channel)) status = NotOpen;
                        else AddAdapter();
                        break;
                    case "MRC_CLOSE_SESSION":
                    case "MRC_CLOSE_FW_SESSION":
                        if (!FwSessions.Remove(channel)) status = NotOpen;
                        break;
                    case "GEN_GET_IMAGE_TYPE":
                        Add(reply, "IsProduction", _commands.DocumentElement.GetAttribute("ImageType") == "Production" ? "1" : "0");
                        break;
                    default:
                        status = Unsupported;
                        break;
                }
            }
            reply.PrependChild(reply.OwnerDocument.CreateElement("Status")).InnerText = status;
            return reply;
        }

        private IEnumerable<XmlElement> Commands(string client)
        {
            return _commands.DocumentElement.SelectNodes("Client[@Name='" + client + "']/Command").Cast<XmlElement>();
        }

        private static void AddAdapter()
        {
            ManagementObject adapter = new ManagementClass(@"root\cimv2:Win32_PnPEntity").CreateInstance();
            adapter["DeviceID"] = @"USB\VID_8086&PID_0B1C\ME";
            adapter["Name"] = adapter["Caption"] = adapter["Description"] = "Intel(R) ME RNDIS Ethernet Adapter";
            adapter["Manufacturer"] = "Intel";
            adapter["PNPClass"] = "Net";
            adapter["Status"] = "OK";
            adapter["ConfigManagerErrorCode"] = 0u;
            adapter.Put();
        }

        private static void Add(XmlElement reply, string field, string value)
        {
            reply.AppendChild(reply.OwnerDocument.CreateElement(field)).InnerText = value;
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
