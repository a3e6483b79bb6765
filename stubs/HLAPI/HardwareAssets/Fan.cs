// Stand-in for the AMT High Level API (HLAPI): a fan asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class Fan
    {
    }
}
