namespace APSCommon.General
{
    /// <summary>
    /// Level of a platform signal the power device reads.
    /// </summary>
    public enum SignalState
    {
        Off,
        LOW
    }
}
