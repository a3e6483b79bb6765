namespace IsoThermLibrary
{
    /// <summary>
    /// SafetyCount
    /// bit
    /// 0 - 4 -- SafetyCountLSB
    /// 5 - 6 -- SafetyCountMSB
    /// 7     -- SafetyModeStatus
    /// </summary>
    public enum SafetyCount
    {
        /// <summary>
        /// Bit positions: the count uses bits 0 to 6 and the mode status flag uses bit 7.
        /// </summary>
        SafetyCountLSB,
        SafetyCountMSB = 5,
        SafetyModeStatus = 7
    }
}
