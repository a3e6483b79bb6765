// Stand-in for the AMT High Level API (HLAPI): the portable-battery asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class PortableBattery
    {
        public uint OEMSpecific { get; set; }
        public string SBDSManufactureDate { get; set; }
        public ushort DesignCapacity { get; set; }
        public ushort DesignVoltage { get; set; }
        public ushort SBDSSerialNumber { get; set; }
        public byte DesignCapacityMultiplier { get; set; }
        public byte DeviceChemistryX { get; set; }
        public byte MaximumErrorInBatteryData { get; set; }
        public string SerialNumber { get; set; }
        public string SBDSVersionNumber { get; set; }
        public string Location { get; set; }
        public string Manufacturer { get; set; }
        public string ManufactureDate { get; set; }
        public string DeviceName { get; set; }
        public string SBDSDeviceChemistry { get; set; }
    }
}
