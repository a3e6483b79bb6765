// Stand-in for the AMT High Level API (HLAPI): the configuration interfaces of an AMT.
namespace Intel.Manageability
{
    public interface IAMTConfig
    {
        NetworkAdmin.INetworkAdmin NetworkAdmin { get; }
        global::HLAPI.Wireless.IWirelessAdmin Wireless { get; }
        CertificateManagement.ICertificateManagement CertificateManagement { get; }
        void Unprovision(UnprovisionMode mode);
    }
}
