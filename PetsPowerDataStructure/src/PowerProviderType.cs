namespace PetsPowerDataStructure
{
    /// <summary>
    /// Device (or manual operator) that switches the platform's power.
    /// </summary>
    public enum PowerProviderType
    {
        Unknown,
        None,
        Manual,
        Automatic,
        GUIPowerProvider,
        APS2,
        Aps2,
        APS3,
        Aps3,
        TTK2Device,
        Ttk2,
        N568001_GLORIA,
        BMCServerviaME,
        BothExternalAndAPS,
        ePowerGadget,
        Provider1
    }
}
