// Stand-in for the AMT High Level API (HLAPI): how an AMT interface gets its IPv4 address.
namespace Intel.Manageability.NetworkAdmin
{
    public enum IPv4ConfigMode
    {
        Static,
        DHCP
    }
}
