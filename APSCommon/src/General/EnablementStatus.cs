namespace APSCommon.General
{
    /// <summary>
    /// Whether an extended input of the power device is enabled.
    /// </summary>
    public enum EnablementStatus
    {
        Disabled,
        EnabledInCrystalForest
    }
}
