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
            _device = device;
        }

        private readonly AmtDevice _device;

        public NetworkAdmin.INetworkAdmin NetworkAdmin { get; }
        public global::HLAPI.Wireless.IWirelessAdmin Wireless { get; }
        public CertificateManagement.ICertificateManagement CertificateManagement { get; }

        /// <summary>
        /// Full: back to the factory state, not provisioned and no control mode.
        /// </summary>
        public void Unprovision(UnprovisionMode mode)
        {
            _device.Unprovision();
        }
    }
}
