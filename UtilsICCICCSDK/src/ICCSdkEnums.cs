namespace UtilsICC.ICCSDK
{
    /// <summary>
    /// SUCCESS starts at 1, so Failed is 2 and the default 0 is neither.
    /// </summary>
    public enum ICC_Status
    {
        /// <summary>
        /// Operation completed successfully.
        /// </summary>
        SUCCESS = 1,
        /// <summary>
        /// Operation completed with Error.
        /// </summary>
        Failed
    };

    /// <summary>
    /// Values run from 1: ADAPTIVE 2, OVERCLOCKING 3, OverClockingExt 4.
    /// </summary>
    public enum ICC_PROFILE
    {
        STANDARD = 1,
        ADAPTIVE,
        OVERCLOCKING,
        OverClockingExt

    }
}
