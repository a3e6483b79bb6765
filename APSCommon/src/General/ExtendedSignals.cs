namespace APSCommon.General
{
    /// <summary>
    /// Extended input signal of the power device (no caller names a member; values come from the device as numbers).
    /// </summary>
    public enum ExtendedSignals
    {
    }
}
