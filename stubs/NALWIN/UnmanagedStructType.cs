// Stand-in for the NAL driver library's kinds of unmanaged buffers.
namespace NALWIN
{
    public enum UnmanagedStructType
    {
        LOCATION,
        IDeviceLocationArray
    }
}
