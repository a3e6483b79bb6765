// Stand-in for the AMT High Level API (HLAPI): a media device asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class MediaDevice
    {
    }
}
