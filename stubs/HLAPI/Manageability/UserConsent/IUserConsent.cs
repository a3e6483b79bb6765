// Stand-in for the AMT High Level API (HLAPI): the AMT's user consent.
namespace Intel.Manageability.UserConsent
{
    public interface IUserConsent
    {
        ILocalUserConsent Local { get; }
    }
}
