// Stand-in for the AMT High Level API (HLAPI): the active power package and idle timeout (minutes).
namespace Intel.Manageability.PowerPackages
{
    public class LegacyPowerPackageDetails : PowerPackageDetails
    {
        public LegacyPowerPackageDetails(uint inactivityTimeout, SupportedSetPowerPackage powerPackage)
            : base(inactivityTimeout, powerPackage)
        {
        }
    }
}
