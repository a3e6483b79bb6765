// Stand-in for the AMT High Level API (HLAPI): the active power package and idle timeout (minutes).
namespace Intel.Manageability.PowerPackages
{
    public class LegacyPowerPackageDetails
    {
        public LegacyPowerPackageDetails(uint inactivityTimeout, SupportedGetPowerPackages powerPackage)
        {
            InactivityTimeout = inactivityTimeout;
            PowerPackage = powerPackage;
        }

        public uint InactivityTimeout { get; }
        public SupportedGetPowerPackages PowerPackage { get; }
    }
}
