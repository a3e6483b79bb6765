// Stand-in for the AMT High Level API (HLAPI): the vPro verification table asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class VproVerificationTable
    {
        public class CpuCapabilities
        {
            public bool VMX_enabled { get; set; }
            public bool SMX_enabled { get; set; }
            public bool LT_TXT_available { get; set; }
            public bool LT_TXT_enabled { get; set; }
            public bool VTx_available { get; set; }
            public bool VTx_enabled { get; set; }
        }

        public class VersionInfo
        {
            public ushort MajorVersion { get; set; }
            public ushort MinorVersion { get; set; }
            public ushort Hotfix { get; set; }
            public ushort Build { get; set; }
        }

        public class PciDevice
        {
            public uint PCI_Device_Function_Number { get; set; }
            public uint PCI_Device_Device_Number { get; set; }
            public uint PCI_Device_Bus_Number { get; set; }
            public uint PCI_Device_ID_Number { get; set; }
            public uint Wireless_PCI_Device_Function_Number { get; set; }
            public uint Wireless_PCI_Device_Device_Number { get; set; }
            public uint Wireless_PCI_Device_Bus_Number { get; set; }
            public uint Wireless_PCI_Device_ID_Number { get; set; }
        }

        public class MeCapabilities
        {
            public bool MeEnabled { get; set; }
            public bool AMT_FW_supported { get; set; }
            public bool Standard_Manageability_supported { get; set; }
            public bool Small_Buisness_supported { get; set; }
            public bool Manageability_Upgrade_supported { get; set; }
            public bool AT_supported { get; set; }
            public bool KVM_supported { get; set; }
            public bool Local_Wakeup_Timer_supported { get; set; }
            public VersionInfo FWVersion { get; set; }
        }

        public class MeConfigurationState
        {
            public bool AT { get; set; }
        }

        public class BiosCapabilities
        {
            public bool Can_Setup_VTd { get; set; }
            public bool Can_Setup_TXT { get; set; }
            public bool Can_Setup_VTx { get; set; }
            public bool Supports_PBA_for_Recovery { get; set; }
            public bool Supports_WWAN { get; set; }
        }

        public CpuCapabilities Cpu { get; set; }
        public VersionInfo MebxVersion { get; set; }
        public PciDevice Chipset { get; set; }
        public MeCapabilities Me { get; set; }
        public MeConfigurationState ConfigurationState { get; set; }
        public PciDevice NetDevs { get; set; }
        public BiosCapabilities Bios { get; set; }
    }
}
