// Stand-in for the AMT High Level API (HLAPI): whether the AMT has a tunnel to an MPS.
namespace Intel.Manageability.RemoteAccess
{
    public enum RemoteAccessConnectionStatus
    {
        NotConnected = 0,
        Connecting = 1,
        Connected = 2
    }
}
