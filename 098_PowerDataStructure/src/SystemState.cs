using System;

namespace PowerDataStructure
{
    /// <summary>
    /// Power state of the platform; flags, so a rule may name several states at once.
    /// </summary>
    [Flags]
    public enum SystemState
    {
        UnknownState = 0,
        Unknown = UnknownState,
        UNKNOWN = UnknownState,
        Undefined = UnknownState,
        STATE_UNDEFINED = UnknownState,
        NONE = UnknownState,
        S0 = 0x1,
        S0i1 = 0x2,
        S0i1LPMP = 0x4,
        S0i2 = 0x8,
        S0i3 = 0x10,
        S0i3_4 = 0x20,
        S3 = 0x40,
        STATE_SLEEP = S3,
        S4 = 0x80,
        STATE_S4 = S4,
        S5 = 0x100,
        STATE_S5 = S5,
        Off = S5,
        G3 = 0x200,
        G3_Mechanical = G3,
        DeepSx = 0x400,
        SDeepSleep = DeepSx
    }
}
