// Stand-in for the NAL driver library's PCI device address.
using System.Runtime.InteropServices;

namespace NALWIN
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PciLocation
    {
        public byte bus;
        public byte device;
        public byte function;
        public byte reserved;
    }
}
