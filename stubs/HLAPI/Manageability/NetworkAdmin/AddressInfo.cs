// Stand-in for the AMT High Level API (HLAPI): one IPv6 address of an AMT interface.
namespace Intel.Manageability.NetworkAdmin
{
    public class AddressInfo
    {
        public string IPAddress { get; set; }
    }
}
