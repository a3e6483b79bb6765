using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Utils
{
    /// <summary>
    /// Facts about this machine's network interfaces.
    /// </summary>
    public static class Network
    {
        /// <summary>
        /// The IPv4 addresses of the interfaces that are up, as strings.
        /// </summary>
        public static ArrayList GetLocalIPs()
        {
            return new ArrayList(NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString()).ToList());
        }

        /// <summary>
        /// Finds the hardware (MAC) address that answers for an IP address.
        /// </summary>
        public static class MacAddress
        {
            private const string ArpTable = "/proc/net/arp";

            /// <summary>
            /// The MAC of the local interface holding the address, or else the one the ARP table
            /// holds for it after a ping; throws when neither knows the address.
            /// </summary>
            public static PhysicalAddress GetMacFromIP(IPAddress ip)
            {
                NetworkInterface local = NetworkInterface.GetAllNetworkInterfaces()
                    .FirstOrDefault(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.Equals(ip)));
                if (local != null)
                {
                    return local.GetPhysicalAddress();
                }
                using (var ping = new Ping())
                {
                    ping.Send(ip, 1000);
                }
                if (File.Exists(ArpTable))
                {
                    // Lines: IP address, HW type, flags, HW address, mask, device.
                    foreach (string line in File.ReadAllLines(ArpTable).Skip(1))
                    {
                        string[] fields = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (fields.Length >= 4 && fields[0] == ip.ToString() && fields[3] != "00:00:00:00:00:00")
                        {
                            return PhysicalAddress.Parse(fields[3].Replace(':', '-').ToUpperInvariant());
                        }
                    }
                }
                throw new InvalidOperationException("No MAC address is known for " + ip);
            }
        }
    }
}
