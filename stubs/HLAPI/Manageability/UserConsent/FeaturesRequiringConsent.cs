// Stand-in for the AMT High Level API (HLAPI): which remote features need the user's consent.
namespace Intel.Manageability.UserConsent
{
    public enum FeaturesRequiringConsent
    {
        None,
        KVM,
        AllRedirection
    }
}
