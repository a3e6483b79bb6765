// Stand-in for the AMT High Level API (HLAPI): the configuration interfaces over the device.
using HLAPI.Device;

namespace Intel.Manageability
{
    internal class AMTConfig : IAMTConfig
    {
        public AMTConfig(AmtDevice device)
        {
            NetworkAdmin = new NetworkAdmin.NetworkAdminImpl(device);
            Wireless = new global::HLAPI.Wireless.WirelessAdmin(device);
            CertificateManagement = new CertificateManagement.CertificateManagementImpl(device);
        }

        public NetworkAdmin.INetworkAdmin NetworkAdmin { get; }
        public global::HLAPI.Wireless.IWirelessAdmin Wireless { get; }
        public CertificateManagement.ICertificateManagement CertificateManagement { get; }
    }
}
