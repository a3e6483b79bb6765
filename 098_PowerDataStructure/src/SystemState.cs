using System;
namespace PowerDataStructure
{
    /// <summary>
    /// Power state of the platform; flags, so a rule may name several states at once. UnknownState (0) is not known.
    /// </summary>
    [Flags]
    public enum SystemState
    {
        UnknownState = 0,
        Unknown = 1 << 0,
        UNKNOWN = 1 << 1,
        Undefined = 1 << 2,
        STATE_UNDEFINED = 1 << 3,
        NONE = 1 << 4,
        S0 = 1 << 5,
        S0i1 = 1 << 6,
        S0i1LPMP = 1 << 7,
        S0i2 = 1 << 8,
        S0i3 = 1 << 9,
        S0i3_4 = 1 << 10,
        S3 = 1 << 11,
        STATE_SLEEP = 1 << 12,
        S4 = 1 << 13,
        STATE_S4 = 1 << 14,
        S5 = 1 << 15,
        STATE_S5 = 1 << 16,
        Off = 1 << 17,
        G3 = 1 << 18,
        G3_Mechanical = 1 << 19,
        DeepSx = 1 << 20,
        SDeepSleep = 1 << 21
    }
}
