// Stand-in for the NAL driver library's PCI configuration access; the register is given as a dword index.
using System;

namespace NALWIN
{
    public static class PCI
    {
        public static uint ReadPciConfig32(IDeviceLocation location, uint dword, ref uint value)
        {
            byte[] config;
            uint status = Find(location, dword, out config);
            if (status == StatusCodes.SUCCESS) value = BitConverter.ToUInt32(config, (int)dword * 4);
            return status;
        }

        public static uint WritePciConfig32(IDeviceLocation location, uint dword, uint value)
        {
            byte[] config;
            uint status = Find(location, dword, out config);
            if (status == StatusCodes.SUCCESS) Array.Copy(BitConverter.GetBytes(value), 0, config, dword * 4, 4);
            return status;
        }

        private static uint Find(IDeviceLocation location, uint dword, out byte[] config)
        {
            config = null;
            if (!Initialization.IsInitialized) return StatusCodes.NOT_INITIALIZED;
            if (location == null || dword >= 1024) return StatusCodes.INVALID_PARAMETER;
            PciLocation pci = location.pci;
            return Platform.Pci.TryGetValue(Platform.PciKey(pci.bus, pci.device, pci.function), out config)
                ? StatusCodes.SUCCESS : StatusCodes.DEVICE_NOT_FOUND;
        }
    }
}
