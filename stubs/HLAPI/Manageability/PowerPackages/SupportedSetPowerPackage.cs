// Stand-in for the AMT High Level API (HLAPI): a power package the AMT can be set to.
namespace Intel.Manageability.PowerPackages
{
    public enum SupportedSetPowerPackage
    {
        AC,
        DC
    }
}
