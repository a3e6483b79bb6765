namespace PetsPowerDataStructure
{
    /// <summary>
    /// Low power policy set in the BIOS; the first member (0) is "not set".
    /// </summary>
    public enum LowPowerPolicy
    {
        None,
        NONE,
        UNDEFINED,
        NA,
        DoNotChange,
        NotActive,
        DIS,
        Disable,
        Disabled,
        DISABLE_LOW_POWER_POLICY,
        S0DISABLE,
        S0Low_Power_Idle,
        S5Only,
        S5_Only,
        S5SUSPN,
        S4_Only,
        S4S5,
        S4_S5,
        s5_s4,
        S4S5SUSPN,
        S3S4S5,
        S4_S5_S3,
        s5_s4_s3,
        S3S4S5SUSPN,
        S5_AC_DESKTOP_Workstation,
        S5_S4_AC_DESKTOP_Workstation,
        DS23,
        DS5
    }
}
