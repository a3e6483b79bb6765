namespace Utils.MeInfo
{
    /// <summary>
    /// The "Configuration state" MEInfo reports. The values are the firmware's own codes, as the
    /// HECI configuration info answer gives them (0 pre, 1 in, 2 post provisioning).
    /// </summary>
    public enum ProvisioningState
    {
        Unknown = -1,
        NotStarted = 0,
        InProcess = 1,
        Completed = 2
    }
}
