// Stand-in for the AMT High Level API (HLAPI): one power package the AMT offers (an
// AMT_SystemPowerScheme of the device).
namespace Intel.Manageability.PowerPackages
{
    public class SupportedSetPowerPackage
    {
        public SupportedSetPowerPackage(string guid, string description)
        {
            Guid = guid;
            Description = description;
        }

        public string Guid { get; }
        public string Description { get; }

        public override string ToString() => Description;
    }
}
