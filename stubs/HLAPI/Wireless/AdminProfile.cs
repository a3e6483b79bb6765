// Stand-in for the AMT High Level API (HLAPI): a wireless profile set by the administrator, with
// the network it joins and how it authenticates and encrypts.
namespace HLAPI.Wireless
{
    public class AdminProfile : Profile
    {
        public string SSID { get; set; }
        public AuthenticationMethod AuthenticationMethod { get; set; }
        public EncryptionMethod EncryptionMethod { get; set; }
        public bool IsPrimary { get; set; }
    }
}
