// Stand-in for the AMT High Level API (HLAPI): which ports a KVM viewer may use: the AMT
// redirection (HTTP) ports, the standard VNC port 5900, or both.
namespace Intel.Manageability.KVM
{
    public enum KVMPortsState
    {
        HTTPPorts = 0,
        DefaultPortOnly = 1,
        AllPorts = 2
    }
}
