using System;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// ME power package (power policy) of the platform; flags, so a rule may name several.
    /// </summary>
    [Flags]
    public enum PowerPackage
    {
        NOT_SET = 0,
        NONE = NOT_SET,
        Undefined = NOT_SET,
        Default = 1 << 0,
        AC = 1 << 1,
        DC = 1 << 2,
        ON = 1 << 3,
        G0 = 1 << 4,
        G3 = 1 << 5,
        S0ix = 1 << 6,
        S3 = 1 << 7,
        S4CSME = 1 << 8,
        PowerPackage1 = 1 << 9,
        Power_Package_S0 = 1 << 10,
        S0_ME_ON = 1 << 11,
        S0_ME_ON_Stay_AwakeInS0_WOL_in_Sx_AC = 1 << 12,
        CURRENT_POWER_PACKAGE_DC_ON = 1 << 13,
        CURRENT_POWER_PACKAGE_MOBILE_ON = 1 << 14,
        CState_Environment = 1 << 15,
        ENABLE_UPDATE_AND_ENABLE_ACCESS = 1 << 16
    }
}
