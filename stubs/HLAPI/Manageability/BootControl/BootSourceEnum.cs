// Stand-in for the AMT High Level API (HLAPI): the device the next boot is forced to.
namespace Intel.Manageability.BootControl
{
    public enum BootSourceEnum
    {
        NoForceEnum = 0,
        None = NoForceEnum,
        NoDevice = NoForceEnum,
        ForcePXEBoot = 1,
        ForceHardDriveBoot = 2,
        ForceDiagnosticBoot = 3,
        ForceCDDVDBoot = 4,
        IDERCD = 5,
        IDERFloppy = 6
    }
}
