using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;

namespace Utils
{
    /// <summary>
    /// Resets the active network adapters of this machine (disable, then enable each), so that
    /// changed TCP/IP registry settings take effect.
    /// </summary>
    public static class ActiveConnectionsUtils
    {
        public static void ActiveConnectionsRest()
        {
            var active = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.Name).ToList();
            foreach (var name in active)
            {
                Netsh(name, "disable");
                Netsh(name, "enable");
            }
        }

        private static void Netsh(string name, string state)
        {
            using (var p = Process.Start(new ProcessStartInfo("netsh", "interface set interface name=\"" + name + "\" admin=" + state) { UseShellExecute = false, CreateNoWindow = true }))
                p.WaitForExit();
        }
    }
}
