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
        NONE = 1 << 0,
        Unknown = 1 << 1,
        PETS_PLATFORM_SIZE_NOT_SET = 1 << 2,
        AnySize = 1 << 3,
        consumer = 1 << 4,
        Consumer = 1 << 5,
        corporate = 1 << 6,
        Corporate = 1 << 7,
        Client = 1 << 8,
        Full = 1 << 9,
        AMT = 1 << 10,
        RB2 = 1 << 11,
        RB3 = 1 << 12,
        Size2 = 1 << 13,
        Large = 1 << 14,
        Mobile = 1 << 15,
        Embedded = 1 << 16,
        PLATFORM_SIZE_DESKTOP = 1 << 17,
        PLATFORM_SIZE_MOBILE = 1 << 18
    }
}
