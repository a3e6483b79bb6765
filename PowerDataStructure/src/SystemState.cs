using System;

namespace PowerDataStructure
{
    /// <summary>
    /// Power state of the platform; flags, so a rule may name several states at once. NONE (0) is no known state (in a rule: any).
    /// </summary>
    [Flags]
    public enum SystemState
    {
        NONE = 0,
        UNKNOWN = 1 << 0,
        Undefined = 1 << 1,
        STATE_UNDEFINED = 1 << 2,
        S0 = 1 << 3,
        S0i1 = 1 << 4,
        S0i1LPMP = 1 << 5,
        S0i2 = 1 << 6,
        S0i3 = 1 << 7,
        S0i3_4 = 1 << 8,
        S3 = 1 << 9,
        STATE_SLEEP = 1 << 10,
        S4 = 1 << 11,
        STATE_S4 = 1 << 12,
        S5 = 1 << 13,
        STATE_S5 = 1 << 14,
        Off = 1 << 15,
        G3 = 1 << 16,
        G3_Mechanical = 1 << 17,
        DeepSx = 1 << 18,
        SDeepSleep = 1 << 19
    }
}
