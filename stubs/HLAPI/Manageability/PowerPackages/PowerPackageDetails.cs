// Stand-in for the AMT High Level API (HLAPI): the power package and idle timeout (minutes) to set.
namespace Intel.Manageability.PowerPackages
{
    public class PowerPackageDetails
    {
        public PowerPackageDetails()
        {
        }

        public PowerPackageDetails(uint inactivityTimeout, SupportedSetPowerPackage powerPackage)
        {
            InactivityTimeout = inactivityTimeout;
            PowerPackage = powerPackage;
        }

        public uint InactivityTimeout { get; set; }
        public SupportedSetPowerPackage PowerPackage { get; set; }
    }
}
