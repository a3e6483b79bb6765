// Stand-in for the AMT High Level API (HLAPI): the BIOS asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class BIOSInfo
    {
        public string Vendor { get; set; }
        public string Version { get; set; }
        public string ReleaseDate { get; set; }
        public bool BIOS_characteristics_not_supported { get; set; }
        public bool ISA { get; set; }
        public bool MCA { get; set; }
        public bool EISA { get; set; }
        public bool PCI { get; set; }
        public bool PCMCIA { get; set; }
        public bool PnP { get; set; }
        public bool APM { get; set; }
        public bool BIOS_upgradeable { get; set; }
        public bool BIOS_shadowing_allowed { get; set; }
        public bool VL_VESA { get; set; }
        public bool ESCD { get; set; }
        public bool CD_Boot { get; set; }
        public bool Selectable_boot { get; set; }
        public bool BIOS_ROM_socketed { get; set; }
        public bool Boot_from_PC_card { get; set; }
        public bool EDD_spec { get; set; }
        public bool NEC_PC_98 { get; set; }
        public bool PC_card { get; set; }
        public bool LS_120_Boot { get; set; }
        public bool ACPI { get; set; }
        public bool I2O_Boot { get; set; }
        public bool USB_Legacy { get; set; }
        public bool AGP { get; set; }
        public bool IR { get; set; }
        public bool IEEE_1394 { get; set; }
        public bool I2C { get; set; }
        public bool Smart_Battery { get; set; }
        public bool ATAPI_ZIP_Drive_Boot { get; set; }
        public bool IEEE_1394_Boot { get; set; }
        public bool Enable_Targeted_Content_Distribution { get; set; }
    }
}
