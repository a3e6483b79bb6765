// Stand-in for the AMT High Level API (HLAPI): the features an AMT may offer; the stand-in's AMT
// offers those whose settings it holds.
namespace Intel.Manageability
{
    public enum AMTFeatures
    {
        KVM,
        WirelessManageability,
        UserConsent,
        IPv6
    }
}
