// Stand-in for the AMT High Level API (HLAPI): the BIOS options of the next boot (one bit each);
// NoBoot is what the AMT reports when no options are set.
using System;

namespace Intel.Manageability.BootControl
{
    [Flags]
    public enum BootOptionsFlags
    {
        None = 0,
        Default = None,
        LockPowerButton = 0x1,
        LockResetButton = 0x2,
        LockKeyboard = 0x4,
        LockSleepButton = 0x8,
        UserPasswordBypass = 0x10,
        ForceProgressEvents = 0x20,
        ConfigurationDataReset = 0x40,
        UseSafeMode = 0x80,
        SecureBoot = 0x100,
        EnforceSecureBoot = 0x200,
        BiosSetup = 0x400,
        BIOSSetupEnforced = 0x800,
        BiosPause = 0x1000,
        UseSOLBootDevice = 0x2000,
        NoBoot = 0x40000000
    }
}
