// Stand-in for the NAL driver library's PCI bus scan over the PCI functions that Platform holds.
namespace NALWIN
{
    public static class HardwareBusInterface
    {
        public static uint GetDeviceCount()
        {
            return (uint)Platform.Pci.Count;
        }

        /// <summary>Fills the location array with the PCI functions present; deviceCount becomes the number filled.</summary>
        public static uint ScanForDevices(IDeviceLocation locations, ref uint deviceCount)
        {
            if (!Initialization.IsInitialized) return StatusCodes.NOT_INITIALIZED;
            UnmanagedStruct array = locations as UnmanagedStruct;
            if (array == null) return StatusCodes.INVALID_PARAMETER;
            uint i = 0;
            foreach (uint key in Platform.Pci.Keys)
            {
                if (i == array.Count || i == deviceCount) break;
                array.Set(i++, new PciLocation { bus = (byte)(key >> 16), device = (byte)(key >> 8), function = (byte)key });
            }
            deviceCount = i;
            return StatusCodes.SUCCESS;
        }
    }
}
