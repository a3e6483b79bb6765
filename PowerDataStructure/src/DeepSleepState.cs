namespace PowerDataStructure
{
    /// <summary>
    /// Deep sleep (DSx) state of the platform.
    /// </summary>
    public enum DeepSleepState
    {
        Unknown,
        Undefined,
        None,
        NONE,
        NoActiveDeepSleep,
        Off,
        Forbidden,
        Active,
        DxState,
        DSX,
        DEEP_SLEEP_LOW,
        Deep_Sleep_State_2,
        Deep_Sleep_State_3,
        DS3,
        DeepSleep3,
        DeepSleep4,
        DeepSleep4_5,
        DS5,
        DeepSleep5,
        DS5_DS3,
        S5
    }
}
