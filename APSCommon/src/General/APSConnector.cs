namespace APSCommon.General
{
    /// <summary>
    /// Extension connector of the power device (no caller names a member; values are parsed from the automation parameters).
    /// </summary>
    public enum APSConnector
    {
    }
}
