// Stand-in for the AMT High Level API (HLAPI): the AMT's power package and idle timeout.
namespace Intel.Manageability.PowerPackages
{
    public interface IPowerPackages
    {
        LegacyPowerPackageDetails GetPowerPackage();
        void SetPowerPackage(PowerPackageDetails details);
    }
}
