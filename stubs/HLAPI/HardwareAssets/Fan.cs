// Stand-in for the AMT High Level API (HLAPI): a fan asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class Fan
    {
        public string DeviceID { get; set; }
        public ulong DesiredSpeed { get; set; }
        public bool ActiveCooling { get; set; }
        public bool VariableSpeed { get; set; }
    }
}
