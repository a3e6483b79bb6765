// Stand-in for the AMT High Level API (HLAPI): a power supply asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class PowerSupply
    {
        public string DeviceID { get; set; }
        public uint TotalOutputPower { get; set; }
    }
}
