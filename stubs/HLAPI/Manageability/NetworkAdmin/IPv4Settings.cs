// Stand-in for the AMT High Level API (HLAPI): the IPv4 address of an AMT interface and how it is set.
namespace Intel.Manageability.NetworkAdmin
{
    public class IPv4Settings
    {
        public string IPAddress { get; set; }
        public IPv4ConfigMode IPv4ConfigMode { get; set; }
    }
}
