// Stand-in for the AMT High Level API (HLAPI): a sensor asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class Sensor
    {
    }
}
