// Stand-in for the AMT High Level API (HLAPI): network settings kept in the device's
// AMT_GeneralSettings; each interface is an AMT_EthernetPortSettings instance ("... 0" wired,
// "... 1" wireless: LinkIsUp, DHCPEnabled, IPAddress, IPv6Enabled, IPv6Address values).
using System.Linq;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.NetworkAdmin
{
    internal class NetworkAdminImpl : INetworkAdmin
    {
        private const string General = "AMT_GeneralSettings";
        private readonly AmtDevice _device;

        public NetworkAdminImpl(AmtDevice device)
        {
            _device = device;
        }

        public void GetGeneralSetting(ref NetworkSettings settings)
        {
            settings = settings ?? new NetworkSettings();
            settings.PingResponseEnabled = _device.Get(General, "PingResponseEnabled") == "true";
        }

        public void SetGeneralSetting(NetworkSettings settings)
        {
            _device.Set(General, "PingResponseEnabled", settings.PingResponseEnabled);
        }

        public void SetGeneralSetting(DDNSSettings settings)
        {
            _device.Set(General, "DDNSUpdateEnabled", settings.DDNSUpdateEnabled);
        }

        /// <summary>
        /// The wired interface's settings.
        /// </summary>
        public IPv4Settings GetIPv4Settings()
        {
            return GetIPv4Settings(NetworkInterface.GigabitEthernet);
        }

        public IPv4Settings GetIPv4Settings(NetworkInterface networkInterface)
        {
            var port = Port(networkInterface);
            return new IPv4Settings { IPAddress = port["IPAddress"], IPv4ConfigMode = port["DHCPEnabled"] == "true" ? IPv4ConfigMode.DHCP : IPv4ConfigMode.Static };
        }

        private CimInstance Port(NetworkInterface networkInterface)
        {
            return _device.Find("AMT_EthernetPortSettings", new[] { new CimSelector("InstanceID", "Intel(r) AMT Ethernet Port Settings " + (int)networkInterface) }).FirstOrDefault()
                ?? throw new NetworkAdminManageabilityException("The platform has no " + networkInterface + " interface");
        }

        public InterfaceSettings GetNetworkInterfaceSettings(NetworkInterface networkInterface)
        {
            return new InterfaceSettings { LinkIsUp = Port(networkInterface)["LinkIsUp"] == "true" };
        }

        public bool GetIPv6State(NetworkInterface networkInterface)
        {
            return Port(networkInterface)["IPv6Enabled"] == "true";
        }

        public WiredIPv6Settings GetWiredIPv6Setting()
        {
            return new WiredIPv6Settings { CurrentAddressInfo = Addresses(NetworkInterface.GigabitEthernet) };
        }

        public WirelessIPv6Settings GetWirelessIPv6Setting()
        {
            return new WirelessIPv6Settings { CurrentAddressInfo = Addresses(NetworkInterface.Wireless) };
        }

        private System.Collections.Generic.List<AddressInfo> Addresses(NetworkInterface networkInterface)
        {
            var port = Port(networkInterface);
            if (port["IPv6Enabled"] != "true")
                return new System.Collections.Generic.List<AddressInfo>();
            return port.Values("IPv6Address").Select(a => new AddressInfo { IPAddress = a.ToString() }).ToList();
        }
    }
}
