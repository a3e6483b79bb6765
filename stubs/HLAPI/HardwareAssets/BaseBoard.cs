// Stand-in for the AMT High Level API (HLAPI): the baseboard asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class BaseBoard
    {
        public string Manufacturer { get; set; }
        public string Product { get; set; }
        public string Version { get; set; }
        public string SerialNumber { get; set; }
        public string AssetTag { get; set; }
        public bool Replaceable { get; set; }
    }
}
