namespace APSCommon.Drivers
{
    /// <summary>
    /// The keyboard emulator of a power provider.
    /// </summary>
    public interface IKbeDriver
    {
    }
}
