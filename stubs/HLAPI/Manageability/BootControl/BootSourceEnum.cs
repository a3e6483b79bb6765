// Stand-in for the AMT High Level API (HLAPI): the device the next boot is forced to.
namespace Intel.Manageability.BootControl
{
    public enum BootSourceEnum
    {
        NoForceEnum = 0,
        None = NoForceEnum,
        NoDevice = NoForceEnum,
        Default = NoForceEnum,
        ForcePXEBoot = 1,
        ForceHardDriveBoot = 2,
        HardDrive = ForceHardDriveBoot,
        ForceDiagnosticBoot = 3,
        ForceCDDVDBoot = 4,
        CDVD = ForceCDDVDBoot,
        IDERCD = 5,
        IDERFloppy = 6
    }
}
