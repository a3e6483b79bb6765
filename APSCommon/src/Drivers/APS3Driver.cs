namespace APSCommon.Drivers
{
    /// <summary>
    /// Base of the drivers of the APS3 power box, whose USB switch moves the USB key between the
    /// console and the SUT.
    /// </summary>
    public abstract class APS3Driver
    {
    }
}
