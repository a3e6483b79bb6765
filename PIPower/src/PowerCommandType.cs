namespace PIPower
{
    /// <summary>
    /// How MonitoredReset restarts the SUT; NotSet (the default) is refused.
    /// </summary>
    public enum PowerCommandType
    {
        NotSet,
        ApsM3Reset,
        WarmReset,
        ApsReset
    }
}
