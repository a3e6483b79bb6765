using System;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// ME platform size (SKU); flags, so a rule may name several. NONE (0) is not set (in a rule: any).
    /// </summary>
    [Flags]
    public enum PlatformSize
    {
        NONE = 0,
        Unknown = 1 << 0,
        PETS_PLATFORM_SIZE_NOT_SET = 1 << 1,
        AnySize = 1 << 2,
        consumer = 1 << 3,
        // The parts name the consumer and corporate sizes in either case: one value each.
        Consumer = consumer,
        corporate = 1 << 5,
        Corporate = corporate,
        Client = 1 << 7,
        Full = 1 << 8,
        AMT = 1 << 9,
        RB2 = 1 << 10,
        RB3 = 1 << 11,
        Size2 = 1 << 12,
        Large = 1 << 13,
        Mobile = 1 << 14,
        Embedded = 1 << 15,
        PLATFORM_SIZE_DESKTOP = 1 << 16,
        PLATFORM_SIZE_MOBILE = 1 << 17
    }
}
