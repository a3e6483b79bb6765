using System;
namespace PowerDataStructure
{
    /// <summary>
    /// Power source of the platform; flags, ACDC is both AC and DC. Unknown (0) is not set.
    /// </summary>
    [Flags]
    public enum PowerSource
    {
        Unknown = 0,
        None = 1 << 0,
        NONE = 1 << 1,
        NA = 1 << 2,
        UNDEFINED = 1 << 3,
        POWER_SOURCE_NOT_SET = 1 << 4,
        POWER_SOURCE_UNDEFINED = 1 << 5,
        AC = 1 << 6,
        DC = 1 << 7,
        ACDC = AC | DC,
        Ac = 1 << 8,
        Dc = 1 << 9,
        ACPower = 1 << 10,
        PowerAc = 1 << 11,
        POWER_SOURCE_AC = 1 << 12,
        DC_only = 1 << 13,
        Battery = 1 << 14,
        POWER_SOURCE_DC = 1 << 15,
        Both = 1 << 16,
        Ac_Battery = 1 << 17,
        PowerAcDc = 1 << 18,
        DC_ACDC = 1 << 19,
        G3 = 1 << 20,
        PowerG3 = 1 << 21,
        POWER_SOURCE_G3 = 1 << 22,
        PETS = 1 << 23
    }
}
