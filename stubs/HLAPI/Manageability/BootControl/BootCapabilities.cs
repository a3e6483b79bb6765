// Stand-in for the AMT High Level API (HLAPI): the boot options the platform's BIOS supports
// (the device's AMT_BootCapabilities).
namespace Intel.Manageability.BootControl
{
    public class BootCapabilities
    {
        public bool FirmwareVerbosityScreenBlank { get; set; }
        public bool FirmwareVerbosityVerbose { get; set; }
        public bool FirmwareVerbosityQuiet { get; set; }
        public bool LockPowerButton { get; set; }
        public bool LockResetButton { get; set; }
        public bool LockKeyboard { get; set; }
        public bool LockSleepButton { get; set; }
        public bool UserPasswordBypass { get; set; }
        public bool ForceProgressEvents { get; set; }
        public bool ConfigurationDataReset { get; set; }
        public bool PXEBoot { get; set; }
        public bool HardDriveBoot { get; set; }
        public bool SafeMode { get; set; }
        public bool DiagnosticsBoot { get; set; }
        public bool CdOrDvdBoot { get; set; }
        public bool IDER { get; set; }
        public bool SOL { get; set; }
        public bool BiosReflash { get; set; }
        public bool BiosSetup { get; set; }
        public bool BiosPause { get; set; }
    }
}
