// Stand-in for the AMT High Level API (HLAPI): the AMT's network interfaces.
namespace Intel.Manageability.NetworkAdmin
{
    public enum NetworkInterface
    {
        GigabitEthernet = 0,
        Wireless = 1
    }
}
