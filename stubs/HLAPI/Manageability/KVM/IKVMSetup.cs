// Stand-in for the AMT High Level API (HLAPI): the AMT's KVM (remote screen) settings.
namespace Intel.Manageability.KVM
{
    public interface IKVMSetup
    {
        void SetDefaultMonitor(VisibleScreen screen);
        void SetRFBPassword(string password);
        void SetPortsState(KVMPortsState state);
        void SetSessionTimeout(uint minutes);
        void SetOptInPolicy(bool userConsentRequired);
        bool GetBlankingScreenEnablingState();
        void SetBlankingScreenEnablingState(bool enable);
    }
}
