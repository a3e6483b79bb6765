namespace PIManageabilityInfo
{
    /// <summary>
    /// The configuration state GetConfigurationState gives out, named as the ME information text it maps.
    /// </summary>
    public enum ProvisioningState
    {
        None,
        PreProvisioning,
        InProvisioning,
        PostProvisioning
    }
}
