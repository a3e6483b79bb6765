// Stand-in for the AMT High Level API (HLAPI): the memory-module asset that the firmware reports; enum values are the SMBIOS codes.
namespace Intel.Manageability.HardwareAssets
{
    public class MemoryModule
    {
        public enum FormFactorEnum
        {
            Other = 0x01,
            Unknown = 0x02,
            DIMM = 0x09,
            SODIMM = 0x0D
        }

        public enum MemoryType
        {
            Other = 0x01,
            Unknown = 0x02,
            DDR2 = 0x13,
            DDR3 = 0x18,
            DDR4 = 0x1A
        }

        public string AssetTag { get; set; }
        public ulong Capacity { get; set; }
        public FormFactorEnum FormFactor { get; set; }
        public MemoryType Type { get; set; }
        public string Manufacturer { get; set; }
        public string SerialNumber { get; set; }
        public uint Speed { get; set; }
        public string PartNumber { get; set; }
        public string BankLabel { get; set; }
    }
}
