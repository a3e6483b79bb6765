// Stand-in for the AMT High Level API (HLAPI): the language shown when the chosen one cannot be.
namespace Intel.Manageability.UserConsent
{
    public enum Fallback
    {
        None = 0,
        English = 1
    }
}
