// Stand-in for the NAL driver library's device location view.
namespace NALWIN
{
    public interface IDeviceLocation
    {
        PciLocation pci { get; }
    }
}
