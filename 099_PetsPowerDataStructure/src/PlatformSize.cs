using System;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// ME platform size (SKU); flags, so a rule may name several. None (0) is not set.
    /// </summary>
    [Flags]
    public enum PlatformSize
    {
        None = 0,
        NONE = None,
        Unknown = None,
        PETS_PLATFORM_SIZE_NOT_SET = None,
        AnySize = 1 << 0,
        consumer = 1 << 1,
        Consumer = consumer,
        corporate = 1 << 2,
        Corporate = corporate,
        Client = 1 << 3,
        Full = 1 << 4,
        AMT = 1 << 5,
        RB2 = 1 << 6,
        RB3 = 1 << 7,
        Size2 = 1 << 8,
        Large = 1 << 9,
        Mobile = 1 << 10,
        Embedded = 1 << 11,
        PLATFORM_SIZE_DESKTOP = 1 << 12,
        PLATFORM_SIZE_MOBILE = 1 << 13
    }
}
