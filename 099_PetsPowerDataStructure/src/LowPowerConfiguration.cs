namespace PetsPowerDataStructure
{
    /// <summary>
    /// Low power (DeepSx / SUS well) configuration of the platform; the first member (0) is "not set".
    /// </summary>
    public enum LowPowerConfiguration
    {
        None,
        NONE,
        Undefined,
        Disable,
        LOW_POWER_DISABLE,
        LowPowerStateDisabled,
        DISABLE_SUS_WELL_UP_DOWN,
        SusWellUpDisabled,
        Enable,
        Enabled,
        EnabledEx,
        ACOnly,
        ACDCSupported,
        AcDcOn,
        DeepSx,
        DeepS4S5,
        S4_S5_LOW_POWER_ENABLE,
        SusWellDown,
        Sus_Well_Down,
        S4S5WellDown,
        SUS_WELL_UP_DOWN_ENABLE,
        LP2,
        Connected_Standby,
        BIOS
    }
}
