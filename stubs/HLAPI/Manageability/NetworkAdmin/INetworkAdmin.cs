// Stand-in for the AMT High Level API (HLAPI): the AMT's network settings.
namespace Intel.Manageability.NetworkAdmin
{
    public interface INetworkAdmin
    {
        void GetGeneralSetting(ref NetworkSettings settings);
        void SetGeneralSetting(NetworkSettings settings);
        void SetGeneralSetting(DDNSSettings settings);
        IPv4Settings GetIPv4Settings();
        IPv4Settings GetIPv4Settings(NetworkInterface networkInterface);
        InterfaceSettings GetNetworkInterfaceSettings(NetworkInterface networkInterface);
        bool GetIPv6State(NetworkInterface networkInterface);
        WiredIPv6Settings GetWiredIPv6Setting();
        WirelessIPv6Settings GetWirelessIPv6Setting();
    }
}
