namespace APSCommon.Drivers
{
    /// <summary>
    /// The SPI flash programmer of a power provider.
    /// </summary>
    public interface ISpiDriver
    {
    }
}
