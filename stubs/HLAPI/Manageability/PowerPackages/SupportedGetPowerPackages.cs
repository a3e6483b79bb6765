// Stand-in for the AMT High Level API (HLAPI): the power package the AMT reports as active.
namespace Intel.Manageability.PowerPackages
{
    public enum SupportedGetPowerPackages
    {
        AC,
        DC
    }
}
