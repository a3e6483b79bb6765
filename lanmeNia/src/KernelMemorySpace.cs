using System;
using NALWIN;

namespace lanmeNia
{
    /// <summary>
    /// Reads and writes physical memory through the NAL driver; the driver must be started
    /// (NalwinWrapper.Initialize) first.
    /// </summary>
    public static class KernelMemorySpace
    {
        /// <summary>
        /// Copies length bytes of physical memory at physicalAddress into the buffer.
        /// </summary>
        public static void ReadProtectedPhysicalMemory(IntPtr buffer, UInt64 physicalAddress, UInt32 length)
        {
            uint status = Memory.ReadPhysicalMemory(buffer, physicalAddress, length);
            if (status != StatusCodes.SUCCESS)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.READ_KERNEL_VIRTUAL_MEMORY_FAILED,
                    String.Format("Unable to read {0} bytes at physical address 0x{1:X}. {2}", length, physicalAddress, StatusCodes.GetStatusCodeDescription(status)));
            }
        }

        /// <summary>
        /// Copies length bytes from the buffer into physical memory at physicalAddress.
        /// </summary>
        public static void WriteProtectedPhysicalMemory(IntPtr buffer, UInt64 physicalAddress, UInt32 length)
        {
            uint status = Memory.WritePhysicalMemory(buffer, physicalAddress, length);
            if (status != StatusCodes.SUCCESS)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.WRITE_KERNEL_VIRTUAL_MEMORY_FAILED,
                    String.Format("Unable to write {0} bytes at physical address 0x{1:X}. {2}", length, physicalAddress, StatusCodes.GetStatusCodeDescription(status)));
            }
        }

        /// <summary>
        /// The same, with the address first.
        /// </summary>
        public static void ReadProtectedPhysicalMemory(UInt64 physicalAddress, IntPtr buffer, UInt32 length)
        {
            ReadProtectedPhysicalMemory(buffer, physicalAddress, length);
        }

        public static void WriteProtectedPhysicalMemory(UInt64 physicalAddress, IntPtr buffer, UInt32 length)
        {
            WriteProtectedPhysicalMemory(buffer, physicalAddress, length);
        }

        /// <summary>
        /// The value of the length (at most 4) bytes of physical memory at physicalAddress.
        /// </summary>
        public static UInt32 ReadProtectedPhysicalMemory(UInt64 physicalAddress, UInt32 length)
        {
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            try
            {
                System.Runtime.InteropServices.Marshal.WriteInt32(buffer, 0);
                ReadProtectedPhysicalMemory(buffer, physicalAddress, Math.Min(length, 4u));
                return (UInt32)System.Runtime.InteropServices.Marshal.ReadInt32(buffer);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
