using System;

namespace PowerDataStructure
{
    /// <summary>
    /// Power source of the platform; flags, ACDC is both AC and DC. None (0) is not set (in a rule: any).
    /// </summary>
    [Flags]
    public enum PowerSource
    {
        None = 0,
        NA = 1 << 0,
        UNDEFINED = 1 << 1,
        POWER_SOURCE_NOT_SET = 1 << 2,
        POWER_SOURCE_UNDEFINED = 1 << 3,
        AC = 1 << 4,
        DC = 1 << 5,
        ACDC = AC | DC,
        Ac = 1 << 6,
        Dc = 1 << 7,
        ACPower = 1 << 8,
        PowerAc = 1 << 9,
        POWER_SOURCE_AC = 1 << 10,
        DC_only = 1 << 11,
        Battery = 1 << 12,
        POWER_SOURCE_DC = 1 << 13,
        Both = 1 << 14,
        Ac_Battery = 1 << 15,
        PowerAcDc = 1 << 16,
        DC_ACDC = 1 << 17,
        G3 = 1 << 18,
        PowerG3 = 1 << 19,
        POWER_SOURCE_G3 = 1 << 20,
        PETS = 1 << 21
    }
}
