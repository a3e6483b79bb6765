namespace Utils.MeInfo
{
    /// <summary>
    /// The "Configuration state" MEInfo reports.
    /// </summary>
    public enum ProvisioningState
    {
        Unknown,
        NotStarted,
        InProcess,
        Completed
    }
}
