// Stand-in for the AMT High Level API (HLAPI): the extended portable-battery asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class PortableBatteryEx
    {
    }
}
