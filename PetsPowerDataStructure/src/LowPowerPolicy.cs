using System;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// Low power policy set in the BIOS; flags, so a rule may name several. None (0) is not set (in a rule: any).
    /// </summary>
    [Flags]
    public enum LowPowerPolicy
    {
        None = 0,
        UNDEFINED = 1 << 0,
        NA = 1 << 1,
        DoNotChange = 1 << 2,
        NotActive = 1 << 3,
        DIS = 1 << 4,
        Disable = 1 << 5,
        Disabled = 1 << 6,
        DISABLE_LOW_POWER_POLICY = 1 << 7,
        S0DISABLE = 1 << 8,
        S0Low_Power_Idle = 1 << 9,
        S5Only = 1 << 10,
        S5_Only = 1 << 11,
        S5SUSPN = 1 << 12,
        S4_Only = 1 << 13,
        S4S5 = 1 << 14,
        S4_S5 = 1 << 15,
        s5_s4 = 1 << 16,
        S4S5SUSPN = 1 << 17,
        S3S4S5 = 1 << 18,
        S4_S5_S3 = 1 << 19,
        s5_s4_s3 = 1 << 20,
        S3S4S5SUSPN = 1 << 21,
        S5_AC_DESKTOP_Workstation = 1 << 22,
        S5_S4_AC_DESKTOP_Workstation = 1 << 23,
        DS23 = 1 << 24,
        DS5 = 1 << 25
    }
}
