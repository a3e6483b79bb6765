// Stand-in for the AMT High Level API (HLAPI): the state of a serial-over-LAN session.
namespace Intel.Manageability.Redirection
{
    public enum SOLStatus
    {
        Connected,
        Disconnected
    }
}
