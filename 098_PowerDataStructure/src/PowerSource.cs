using System;

namespace PowerDataStructure
{
    /// <summary>
    /// Power source of the platform; ACDC is both sources. Unknown (0) is "not set".
    /// </summary>
    [Flags]
    public enum PowerSource
    {
        Unknown = 0,
        None = Unknown,
        NONE = Unknown,
        NA = Unknown,
        UNDEFINED = Unknown,
        POWER_SOURCE_NOT_SET = Unknown,
        POWER_SOURCE_UNDEFINED = Unknown,
        AC = 0x1,
        Ac = AC,
        ACPower = AC,
        PowerAc = AC,
        POWER_SOURCE_AC = AC,
        DC = 0x2,
        Dc = DC,
        DC_only = DC,
        Battery = DC,
        POWER_SOURCE_DC = DC,
        ACDC = AC | DC,
        Both = ACDC,
        Ac_Battery = ACDC,
        PowerAcDc = ACDC,
        DC_ACDC = ACDC,
        G3 = 0x4,
        PowerG3 = G3,
        POWER_SOURCE_G3 = G3,
        PETS = 0x8
    }
}
