// Stand-in for the AMT High Level API (HLAPI): why a user consent request was refused.
namespace Intel.Manageability.UserConsent
{
    public enum UserConsentFailure
    {
        WrongState,
        WrongCode,
        OptInServiceBlocked
    }
}
