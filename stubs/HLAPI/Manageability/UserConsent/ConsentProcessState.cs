// Stand-in for the AMT High Level API (HLAPI): where the user consent (opt-in) process stands.
namespace Intel.Manageability.UserConsent
{
    public enum ConsentProcessState
    {
        NotRequested,
        Requested,
        DisplayCodeRequested,
        CodeReceived,
        InSession
    }
}
