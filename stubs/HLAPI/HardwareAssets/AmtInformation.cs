// Stand-in for the AMT High Level API (HLAPI): the AMT information asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class AmtInformation
    {
        public enum BIOS_ScreenEnum
        {
            VT100 = 0,
            VT100Plus = 1,
            VTUTF8 = 2,
            PCANSI = 3
        }

        public bool AmtSupported { get; set; }
        public bool AmtEnabled { get; set; }
        public bool IDEREnabled { get; set; }
        public bool SOLEnabled { get; set; }
        public bool NetworkEnabled { get; set; }
        public byte ExtendedData { get; set; }
        public bool IDE_Redirection_available { get; set; }
        public bool SOL_available { get; set; }
        public bool BIOS_Reflash_available { get; set; }
        public bool BIOS_Boot_Into_Setup_Screen_available { get; set; }
        public bool BIOS_Pause_Before_Booting_available { get; set; }
        public bool BIOS_Boot_From_Floppy_available { get; set; }
        public bool BIOS_Boot_From_CD_available { get; set; }
        public bool KVM_available { get; set; }
        public BIOS_ScreenEnum BIOS_Screen { get; set; }
        public byte OEMCapabities3 { get; set; }
        public byte OEMCapabities4 { get; set; }
        public bool KVMEnabled { get; set; }
    }
}
