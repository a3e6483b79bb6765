// Stand-in for the management engine firmware behind the HECI driver: its state is read from
// me.ini beside this assembly (or the file named by HECI_ME_STATE) and kept in memory; each
// client's messages are answered from that state, and the commands that change it do so.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace HeciDriver
{
    internal static class MeFirmware
    {
        private static readonly Guid Amthi = new Guid("12F80028-B4B7-4b2d-ACA8-46E0FF65814C");
        private static readonly Guid Fwu = new Guid("309DCDE8-CCB1-4062-8F78-600115A34327");
        private static readonly Guid Mkhi = new Guid("8E6A6715-9ABC-4043-88EF-9E39C6F63E0F");
        private static readonly Guid Icc = new Guid("42B3CE2F-BD9F-485A-96AE-26406230B1FF");

        private const uint StatusSuccess = 0, StatusInvalidAmtMode = 0x3, StatusInvalidIndex = 0x23, StatusUnsupported = 0x812;

        private static readonly string[] ConfigurationInfoFields =
        {
            "ProvisioningMode", "ProvisioningState", "MEBXPasswordChanged", "NetworkPasswordChanged", "UnprovisionInProcess",
            "TimeSet", "UUIDSet", "PSKSet", "UnconfigurationInProcess", "RemoteConfigurationEnabled", "ActiveCertificateHashExists",
            "SelfSignedCertificateSet", "RemainingProvisioningPeriodInHours", "RequiredProvisionigRetries", "AttemptedProvisionigRetries",
            "TimeUntilNextProvisioningRetry", "TLSEnabled", "TLSWorkingInPSKMode", "TLSWorkingInCertificateHashPKIMode",
            "CertificateDateEnforced", "LocalMutualAuthenticationEnabled", "RemoteMutualAuthenticationEnabled",
            "NonSecureLocalConnectionEnabled", "NonSecureRemoteConnectionEnabled", "Reserved"
        };

        private static readonly object Sync = new object();
        private static Dictionary<string, string> _state;

        internal static bool HasClient(Guid client)
        {
            return client == Amthi || client == Fwu || client == Mkhi || client == Icc;
        }

        /// <summary>The firmware's state, loaded on first use; a test may change it.</summary>
        internal static Dictionary<string, string> State
        {
            get
            {
                lock (Sync)
                {
                    if (_state == null)
                    {
                        _state = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string path = Environment.GetEnvironmentVariable("HECI_ME_STATE");
                        if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetDirectoryName(typeof(MeFirmware).Assembly.Location), "me.ini");
                        if (File.Exists(path))
                        {
                            foreach (string line in File.ReadAllLines(path).Select(l => l.Split('#')[0]).Where(l => l.Contains("=")))
                            {
                                _state[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                            }
                        }
                    }
                    return _state;
                }
            }
        }

        internal static byte[] Handle(Guid client, byte[] request)
        {
            lock (Sync)
            {
                if (client == Amthi) return Pthi(request);
                if (client == Fwu) return FirmwareUpdate(request);
                if (client == Mkhi) return Kernel(request);
                return Clock(request);
            }
        }

        private static uint Number(string key)
        {
            string value;
            if (!State.TryGetValue(key, out value)) return 0;
            return value.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? uint.Parse(value.Substring(2), NumberStyles.HexNumber) : uint.Parse(value);
        }

        private static string Text(string key)
        {
            string value;
            return State.TryGetValue(key, out value) ? value : "";
        }

        private static byte[] Pthi(byte[] request)
        {
            uint command = BitConverter.ToUInt32(request, 4);
            var data = new MemoryStream();
            var w = new BinaryWriter(data);
            switch (command)
            {
                case 0x04000067: // configuration info
                    w.Write(StatusSuccess);
                    foreach (string field in ConfigurationInfoFields) w.Write(Number(field));
                    break;
                case 0x04000068: // local system account
                    w.Write(StatusSuccess);
                    w.Write(Fixed(Text("LocalAccountUser"), 33));
                    w.Write(Fixed(Text("LocalAccountPassword"), 33));
                    break;
                case 0x04000069: // configuration server
                    w.Write(StatusSuccess);
                    w.Write((ushort)Number("ConfigServerPort"));
                    w.Write(Fixed(Text("ConfigServerAddress"), 46));
                    w.Write((ushort)Text("ConfigServerFQDN").Length);
                    w.Write(Encoding.ASCII.GetBytes(Text("ConfigServerFQDN")));
                    break;
                case 0x0400006A: // unconfigure on RTC clear
                    w.Write(StatusSuccess);
                    w.Write(Number("UnconfigureOnRtcClearDisabled"));
                    break;
                case 0x04000010: // unprovision
                    State["ProvisioningState"] = "0";
                    State["ProvisioningMode"] = "0";
                    w.Write(StatusSuccess);
                    break;
                case 0x0400005E: // stop configuration: only while provisioning is in progress
                    if (Number("ProvisioningState") == 1)
                    {
                        State["ProvisioningState"] = "0";
                        w.Write(StatusSuccess);
                    }
                    else
                    {
                        w.Write(StatusInvalidAmtMode);
                    }
                    break;
                case 0x0400002C: // certificate hash handles: "Hash.N = name,algorithm,hex" entries
                    w.Write(StatusSuccess);
                    uint[] handles = HashHandles();
                    w.Write((uint)handles.Length);
                    foreach (uint handle in handles) w.Write(handle);
                    break;
                case 0x0400002D: // one certificate hash entry
                    uint wanted = BitConverter.ToUInt32(request, 12);
                    if (!HashHandles().Contains(wanted))
                    {
                        w.Write(StatusInvalidIndex);
                        break;
                    }
                    string[] entry = Text("Hash." + wanted).Split(',');
                    w.Write(StatusSuccess);
                    w.Write(1u);                                   // default
                    w.Write(1u);                                   // active
                    w.Write(Hex(entry[2].Trim()).Concat(new byte[64]).Take(64).ToArray());
                    w.Write(byte.Parse(entry[1].Trim()));
                    w.Write((ushort)entry[0].Trim().Length);
                    w.Write(Encoding.ASCII.GetBytes(entry[0].Trim()));
                    break;
                default:
                    w.Write(StatusUnsupported);
                    break;
            }
            byte[] payload = data.ToArray();
            var reply = new MemoryStream();
            var r = new BinaryWriter(reply);
            r.Write((byte)1);
            r.Write((byte)1);
            r.Write((ushort)0);
            r.Write(command | 0x00800000);
            r.Write((uint)payload.Length);
            r.Write(payload);
            return reply.ToArray();
        }

        private static uint[] HashHandles()
        {
            return State.Keys.Where(k => k.StartsWith("Hash.", StringComparison.OrdinalIgnoreCase))
                .Select(k => uint.Parse(k.Substring(5))).OrderBy(h => h).ToArray();
        }

        private static byte[] FirmwareUpdate(byte[] request)
        {
            var reply = new MemoryStream();
            var w = new BinaryWriter(reply);
            w.Write(BitConverter.ToUInt32(request, 0));
            w.Write(StatusSuccess);
            foreach (string part in (Text("MebxVersion") + ".0.0.0.0").Split('.').Take(4)) w.Write(ushort.Parse(part));
            w.Write(Number("FlashOverridePolicy"));
            w.Write(Number("ManageabilityMode"));
            w.Write(Number("BiosBootState"));
            w.Write(Number("FwuFields"));
            w.Write(Fixed(Text("BiosVersion"), 20));
            return reply.ToArray();
        }

        /// <summary>MKHI header: group (bits 7:0), command (14:8), response (15), result (31:24).</summary>
        private static byte[] Kernel(byte[] request)
        {
            uint header = BitConverter.ToUInt32(request, 0);
            byte group = (byte)header, command = (byte)((header >> 8) & 0x7F);
            var data = new MemoryStream();
            var w = new BinaryWriter(data);
            uint result = 0;
            if (group == 0x03 && command == 0x02 && (BitConverter.ToUInt32(request, 4) == 0 || BitConverter.ToUInt32(request, 4) == 0x20))
            {
                // Rule 0: the features the firmware is capable of; rule 0x20: the features enabled.
                uint rule = BitConverter.ToUInt32(request, 4);
                w.Write(rule);
                w.Write((byte)4);
                w.Write(Number(rule == 0 ? "FwCapabilities" : "FwEnabledFeatures"));
            }
            else if (group == 0xFF && command == 0x0D)
            {
                w.Write(Number("BiosBootState"));
            }
            else if (group == 0xFF && command == 0x0B)
            {
                State["GlobalResetRequested"] = "1";
            }
            else
            {
                result = 0x8B; // invalid command
            }
            var reply = new MemoryStream();
            new BinaryWriter(reply).Write((header & 0x7FFF) | 0x8000 | (result << 24));
            data.WriteTo(reply);
            return reply.ToArray();
        }

        /// <summary>ICC: profiles "IccProfile.N = name,base,clocking mode,type" and IccActiveProfile.</summary>
        private static byte[] Clock(byte[] request)
        {
            uint command = BitConverter.ToUInt32(request, 4);
            var data = new MemoryStream();
            var w = new BinaryWriter(data);
            uint status = 0;
            if (command == 0x10)
            {
                var profiles = State.Keys.Where(k => k.StartsWith("IccProfile.", StringComparison.OrdinalIgnoreCase)).OrderBy(k => int.Parse(k.Substring(11))).ToList();
                w.Write((byte)profiles.Count);
                w.Write((byte)0);
                w.Write((byte)Number("IccActiveProfile"));
                w.Write((byte)0);
                foreach (string key in profiles)
                {
                    string[] p = Text(key).Split(',');
                    w.Write(Fixed(p[0].Trim(), 24));
                    w.Write(Fixed(p[1].Trim(), 16));
                    w.Write(uint.Parse(p[2].Trim()));
                    w.Write(uint.Parse(p[3].Trim()));
                }
            }
            else
            {
                status = 0x1;
            }
            var reply = new MemoryStream();
            var r = new BinaryWriter(reply);
            r.Write(BitConverter.ToUInt32(request, 0));
            r.Write(command);
            r.Write(status);
            r.Write((uint)data.Length);
            r.Write(0u);
            data.WriteTo(reply);
            return reply.ToArray();
        }

        private static byte[] Fixed(string text, int length)
        {
            byte[] bytes = new byte[length];
            byte[] source = Encoding.ASCII.GetBytes(text);
            Array.Copy(source, bytes, Math.Min(source.Length, length - 1));
            return bytes;
        }

        private static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
