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
            public uint NumReserved { get; set; }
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
            public bool VTd_available { get; set; }
            public bool VTd_enabled { get; set; }
            public bool TXT_available { get; set; }
            public bool TXT_enabled { get; set; }
            public bool WiredNIC { get; set; }
            public bool WirelessNIC1 { get; set; }
            public bool WirelessNIC2 { get; set; }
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
            public bool QST_FW_supported { get; set; }
            public bool ASF_FW_supported { get; set; }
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
            public bool Can_Setup_TPM { get; set; }
            public bool Can_Setup_ME { get; set; }
            public bool VA_Extensions { get; set; }
            public bool SPI_Flash_Reserves_Platform_Data_Region { get; set; }
            public VA_VersionEnum VA_Version { get; set; }
            public uint Raw_VA_Version { get; set; }

            public enum VA_VersionEnum
            {
                Disabled = 0,
                NotDisabled = 1
            }
        }

        public class TpmCapabilities
        {
            public bool TPM_on_board { get; set; }
            public bool TPM_enabled { get; set; }
            public byte TCG_Spec_Major_Version { get; set; }
            public byte TCG_Spec_Minor_Version { get; set; }
        }

        public CpuCapabilities Cpu { get; set; }
        public VersionInfo MebxVersion { get; set; }
        public PciDevice Chipset { get; set; }
        public MeCapabilities Me { get; set; }
        public MeConfigurationState ConfigurationState { get; set; }
        public PciDevice NetDevs { get; set; }
        public BiosCapabilities Bios { get; set; }
        public PciDevice Ich { get; set; }
        public TpmCapabilities Tpm { get; set; }
        public bool TableValid { get; set; }
    }
}
