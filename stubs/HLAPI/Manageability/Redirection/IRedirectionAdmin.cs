// Stand-in for the AMT High Level API (HLAPI): switching a redirection interface (SOL or IDER) on or off.
namespace Intel.Manageability.Redirection
{
    public interface IRedirectionAdmin
    {
        void SetInterfaceState(bool enable);
        bool GetInterfaceState();
    }
}
