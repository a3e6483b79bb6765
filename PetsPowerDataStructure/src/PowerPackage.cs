using System;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// ME power package (power policy) of the platform; flags, so a rule may name several. NOT_SET (0) is not set (in a rule: any).
    /// </summary>
    [Flags]
    public enum PowerPackage
    {
        NOT_SET = 0,
        Undefined = 1 << 0,
        Default = 1 << 1,
        AC = 1 << 2,
        DC = 1 << 3,
        ON = 1 << 4,
        G0 = 1 << 5,
        G3 = 1 << 6,
        S0ix = 1 << 7,
        S3 = 1 << 8,
        S4CSME = 1 << 9,
        PowerPackage1 = 1 << 10,
        Power_Package_S0 = 1 << 11,
        S0_ME_ON = 1 << 12,
        S0_ME_ON_Stay_AwakeInS0_WOL_in_Sx_AC = 1 << 13,
        CURRENT_POWER_PACKAGE_DC_ON = 1 << 14,
        CURRENT_POWER_PACKAGE_MOBILE_ON = 1 << 15,
        CState_Environment = 1 << 16,
        ENABLE_UPDATE_AND_ENABLE_ACCESS = 1 << 17
    }
}
