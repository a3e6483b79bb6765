using System;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// Low power (DeepSx / SUS well) configuration of the platform; flags, so a rule may name several. None (0) is not set (in a rule: any).
    /// </summary>
    [Flags]
    public enum LowPowerConfiguration
    {
        None = 0,
        Undefined = 1 << 0,
        Disable = 1 << 1,
        LOW_POWER_DISABLE = 1 << 2,
        LowPowerStateDisabled = 1 << 3,
        DISABLE_SUS_WELL_UP_DOWN = 1 << 4,
        SusWellUpDisabled = 1 << 5,
        Enable = 1 << 6,
        Enabled = 1 << 7,
        EnabledEx = 1 << 8,
        ACOnly = 1 << 9,
        ACDCSupported = 1 << 10,
        AcDcOn = 1 << 11,
        DeepSx = 1 << 12,
        DeepS4S5 = 1 << 13,
        S4_S5_LOW_POWER_ENABLE = 1 << 14,
        SusWellDown = 1 << 15,
        Sus_Well_Down = 1 << 16,
        S4S5WellDown = 1 << 17,
        SUS_WELL_UP_DOWN_ENABLE = 1 << 18,
        LP2 = 1 << 19,
        Connected_Standby = 1 << 20,
        BIOS = 1 << 21
    }
}
