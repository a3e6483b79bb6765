namespace PIICC
{
    /// <summary>
    /// Return codes for HECI Functions
    /// </summary>
    public enum SetCommandStatus
    {
        /// <summary>
        /// Zero means the clock is not configurable, so an unset value does not read as success.
        /// </summary>
        ICC_NOT_CONFIGURABLE = 0,
        SUCCESS = 0x1,
    };

    /// <summary>
    /// ICC profile types
    /// </summary>
    public enum ProfileTypes
    {
        /// <summary>
        /// Values are implicit and run from 0 to 4 in declaration order.
        /// </summary>
        Standard,
        Adaptive,
        OverClocking,
        OverClockingPlus,
        OverClockingExt
    };
}
