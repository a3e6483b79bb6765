using System.Collections;
using System.Linq;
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
    }
}
