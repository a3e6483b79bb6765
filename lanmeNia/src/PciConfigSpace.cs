using System;
using NALWIN;
using log4net;

namespace lanmeNia
{
    /// <summary>
    /// Looks up a PCI function by bus, device and function number among the devices the bus
    /// interface reports, then reads or writes one 32-bit configuration register on it.
    /// </summary>
    public static class PciConfigSpace
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PciConfigSpace));

        /// <summary>
        /// Read a 32-bit value from the PCI configuration space.
        /// </summary>
        /// <param name="bus">The PCI bus number to read from.</param>
        /// <param name="device">The PCI device number to read from.</param>
        /// <param name="function">The PCI function number to read from.</param>
        /// <param name="offset">The offset into the PCI configuration space.</param>
        /// <returns>Returns the 32-bit value at the offset in the configuration space.</returns>
        public static uint Read(uint bus, uint device, uint function, uint offset)
        {
            uint S;                                     // Return status
            uint deviceCount;                           // Device count of PCI devices found
            IDeviceLocation location = null;            // Device location information
            uint regValue = 0;
            bool found = false;

            try
            {
                deviceCount = HardwareBusInterface.GetDeviceCount();
                // The location buffer is sized from the first device count and is released when
                // the using block ends, so location must not be used after it.
                using (UnmanagedStruct S_Loc = new UnmanagedStruct(UnmanagedStructType.LOCATION, deviceCount))
                {
                    location = S_Loc;

                    // ScanForDevices may lower deviceCount to the number actually filled in, and
                    // the loop below walks only that many entries.
                    if ((S = HardwareBusInterface.ScanForDevices(location, ref deviceCount)) != StatusCodes.SUCCESS)
                    {
                        throw new lanmeNiaException(lanmeNiaStatusCodes.LOCATION_OF_DEVICES_NOT_FOUND, StatusCodes.GetStatusCodeDescription(S));
                    }

                    // The loop stops at the first match, so if the same address is listed twice
                    // only the first entry is used.
                    for (int i = 0; i < deviceCount && found == false; i++)
                    {
                        // The pointer starts at the first entry, so it advances only from the
                        // second pass on; advancing on the first pass would skip device zero.
                        if (i != 0)
                        {
                            S_Loc.IncrementUnmanagedStructPointer(1);
                        }

                        // location views the same unmanaged buffer, so after each increment it
                        // reads the entry under the moved pointer.
                        if (location.pci.bus == bus && location.pci.device == device && location.pci.function == function)
                        {
                            found = true;
                            if ((S = PCI.ReadPciConfig32(location, offset, ref regValue)) != StatusCodes.SUCCESS)
                            {
                                // This plain Exception is caught below and replaced by
                                // PCI_CONFIG_READ_FAILED; its text reaches only the log as the
                                // inner exception.
                                throw new Exception(String.Format("Unable to read 32-bit value at PCI device address B{0}:D{1}:F{2}[offset 0x{3:X}]. " + StatusCodes.GetStatusCodeDescription(S), bus, device, function, offset));
                            }
                        }
                    }
                }

                // An empty scan or a missing address ends here with PCI_DEVICE_NOT_FOUND and does
                // not fall through to return zero.
                if (!found)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.PCI_DEVICE_NOT_FOUND, String.Format("Device address Bus:Device:Function {0}:{1}:{2}.", bus, device, function));
                }
            }
            catch (lanmeNiaException e)
            {
                _debugLog.Error(e);
                // Library exceptions are logged and rethrown unchanged so that their status code
                // is kept.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, including a failed read, becomes the generic read error.
                var message = lanmeNiaStatusCodes.PCI_CONFIG_READ_FAILED;
                _debugLog.Error(message.message, e);
                throw new lanmeNiaException(message);
            }
            return regValue;
        }

        /// <summary>
        /// Write a 32-bit value to the PCI configuration space.
        /// </summary>
        /// <param name="bus">The PCI bus number to write to.</param>
        /// <param name="device">The PCI device number to write to.</param>
        /// <param name="function">The PCI function number to write to.</param>
        /// <param name="offset">The offset into the PCI configuration space.</param>
        /// <param name="value">The 32-bit value to write.</param>
        public static void Write(uint bus, uint device, uint function, uint offset, uint value)
        {
            uint S;                                     // Return status
            uint deviceCount;                           // Device count of PCI devices found
            IDeviceLocation location = null;            // Device location information
            bool found = false;

            try
            {
                deviceCount = HardwareBusInterface.GetDeviceCount();
                using (UnmanagedStruct S_Loc = new UnmanagedStruct(UnmanagedStructType.LOCATION, deviceCount))
                {
                    location = S_Loc;

                    if ((S = HardwareBusInterface.ScanForDevices(location, ref deviceCount)) != StatusCodes.SUCCESS)
                    {
                        throw new lanmeNiaException(lanmeNiaStatusCodes.LOCATION_OF_DEVICES_NOT_FOUND, StatusCodes.GetStatusCodeDescription(S));
                    }

                    // Walks the entries the same way as Read: advance from the second pass on and
                    // stop at the first match.
                    for (int i = 0; i < deviceCount && found == false; i++)
                    {
                        if (i != 0)
                        {
                            S_Loc.IncrementUnmanagedStructPointer(1);
                        }

                        if (location.pci.bus == bus && location.pci.device == device && location.pci.function == function)
                        {
                            found = true;
                            if ((S = PCI.WritePciConfig32(location, offset, value)) != StatusCodes.SUCCESS)
                            {
                                // Caught below and replaced by PCI_CONFIG_WRITE_FAILED; the value
                                // and address appear only in the log.
                                throw new Exception(String.Format("Unable to write 32-bit value, 0x{0:X8}, to PCI device address B{1}:D{2}:F{3}[offset 0x{4:X}]. " + StatusCodes.GetStatusCodeDescription(S), value, bus, device, function, offset));
                            }
                        }
                    }
                }

                if (!found)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.PCI_DEVICE_NOT_FOUND, String.Format("Device address Bus:Device:Function {0}:{1}:{2}.", bus, device, function));
                }
            }
            catch (lanmeNiaException e)
            {
                _debugLog.Error(e);
                throw;
            }
            catch (Exception e)
            {
                var message = lanmeNiaStatusCodes.PCI_CONFIG_WRITE_FAILED;
                _debugLog.Error(message.message, e);
                throw new lanmeNiaException(message);
            }
        }
    }
}
