// Stand-in for the AMT High Level API (HLAPI): switching the AMT's KVM interface on or off, and
// the remote screen blanking session.
namespace Intel.Manageability.KVM
{
    public interface IKVMAdmin
    {
        void SetInterfaceState(bool enable);
        BlankingScreenState GetBlankingScreenState();
        void SetBlankingScreenState(bool active, uint timeoutMinutes);
    }
}
