using System;
namespace PetsPowerDataStructure
{
    /// <summary>
    /// ME power package (power policy) of the platform; flags, so a rule may name several. NOT_SET (0) is any.
    /// </summary>
    [Flags]
    public enum PowerPackage
    {
        NOT_SET = 0,
        NONE = 1 << 0,
        Undefined = 1 << 1,
        Default = 1 << 2,
        AC = 1 << 3,
        DC = 1 << 4,
        ON = 1 << 5,
        G0 = 1 << 6,
        G3 = 1 << 7,
        S0ix = 1 << 8,
        S3 = 1 << 9,
        S4CSME = 1 << 10,
        PowerPackage1 = 1 << 11,
        Power_Package_S0 = 1 << 12,
        S0_ME_ON = 1 << 13,
        S0_ME_ON_Stay_AwakeInS0_WOL_in_Sx_AC = 1 << 14,
        CURRENT_POWER_PACKAGE_DC_ON = 1 << 15,
        CURRENT_POWER_PACKAGE_MOBILE_ON = 1 << 16,
        CState_Environment = 1 << 17,
        ENABLE_UPDATE_AND_ENABLE_ACCESS = 1 << 18
    }
}
