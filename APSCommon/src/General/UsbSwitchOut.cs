namespace APSCommon.General
{
    /// <summary>
    /// Output of the power device's USB switch.
    /// </summary>
    public enum UsbSwitchOut
    {
        Out1,
        Out2
    }
}
