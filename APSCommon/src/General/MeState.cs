namespace APSCommon.General
{
    /// <summary>
    /// State of the ME firmware as the power device reads it.
    /// </summary>
    public enum MeState
    {
        Unknown,
        ON,
        On,
        OFF,
        Off,
        MeOn,
        ACTIVE,
        ME_STATE_ACTIVE,
        ME_STATE_INACTIVE,
        ME_C0_M3,
        Operational,
        Recovery,
        DISABLED
    }
}
