using System;

namespace PowerDataStructure
{
    /// <summary>
    /// Kind of platform; flags, so a rule may name several types at once. NONE (0) is not set (in a rule: any).
    /// </summary>
    [Flags]
    public enum PlatformType
    {
        NONE = 0,
        Unknown = 1 << 0,
        NA = 1 << 1,
        NOT_SET = 1 << 2,
        Undefined = 1 << 3,
        Empty = 1 << 4,
        Desktop = 1 << 5,
        Mobile = 1 << 6,
        Client = 1 << 7,
        Server = 1 << 8,
        Tablet = 1 << 9,
        Phone = 1 << 10,
        NUC = 1 << 11,
        U_Y = 1 << 12,
        Atom = 1 << 13,
        ME = 1 << 14,
        PCH = 1 << 15,
        MT = 1 << 16,
        IMT = 1 << 17,
        IOT = 1 << 18,
        VLV = 1 << 19,
        BXT = 1 << 20,
        NonVPro = 1 << 21,
        VProEx = 1 << 22,
        Whitley = 1 << 23
    }
}
