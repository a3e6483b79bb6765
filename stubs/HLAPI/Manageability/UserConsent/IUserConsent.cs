// Stand-in for the AMT High Level API (HLAPI): the AMT's user consent (opt-in): its settings, and the
// process of showing a code on the host's screen that the remote user must send back.
namespace Intel.Manageability.UserConsent
{
    public interface IUserConsent
    {
        ILocalUserConsent Local { get; }
        UserConsentSettings GetSettings();
        void SetSettings(UserConsentSettings settings);
        ConsentProcessState GetState();
        void DisplayConsentCode(System.Action<DisplayCodeRequestStatus> callback);
        void SendCode(string code);
        void CancelConsentProcess();
    }
}
