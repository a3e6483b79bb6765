// Stand-in for the AMT High Level API (HLAPI): the processor asset that the firmware reports; enum values are the SMBIOS codes.
namespace Intel.Manageability.HardwareAssets
{
    public class Processor
    {
        public enum ProcessorFamily
        {
            Other = 0x01,
            Unknown = 0x02,
            Core_2_Duo = 0xBF,
            Core_i7 = 0xC6,
            Core_i5 = 0xCD,
            Core_i3 = 0xCE
        }

        public enum ProcessorStatus
        {
            Unknown = 0,
            Enabled = 1,
            DisabledByUser = 2,
            DisabledByBIOS = 3,
            Idle = 4,
            Other = 7
        }

        public enum ProcessorUpgrade
        {
            Other = 0x01,
            Unknown = 0x02,
            None = 0x06,
            LGA775 = 0x15,
            LGA1156 = 0x1D,
            LGA1155 = 0x24
        }

        public ProcessorFamily Family { get; set; }
        public string Stepping { get; set; }
        public int MaxClockSpeed { get; set; }
        public int ExternalBusClockSpeed { get; set; }
        public ProcessorStatus Status { get; set; }
        public string Role { get; set; }
        public ProcessorUpgrade UpgradeInformation { get; set; }
        public string PhysicalPosition { get; set; }
        public string Manufacturer { get; set; }
        public string Version { get; set; }
    }
}
