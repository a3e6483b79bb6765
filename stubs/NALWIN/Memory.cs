// Stand-in for the NAL driver library's memory calls: local buffers, and physical memory held by Platform.
using System;
using System.Runtime.InteropServices;

namespace NALWIN
{
    public static class Memory
    {
        public static IntPtr AllocateMemory(uint bytes)
        {
            return Marshal.AllocHGlobal((int)bytes);
        }

        public static void FreeMemory(IntPtr buffer)
        {
            Marshal.FreeHGlobal(buffer);
        }

        public static void Memset(IntPtr buffer, byte value, uint length)
        {
            for (int i = 0; i < length; i++) Marshal.WriteByte(buffer, i, value);
        }

        public static void Memcpy(IntPtr destination, IntPtr source, uint length)
        {
            for (int i = 0; i < length; i++) Marshal.WriteByte(destination, i, Marshal.ReadByte(source, i));
        }

        /// <summary>Copies length bytes of physical memory at address into buffer.</summary>
        public static uint ReadPhysicalMemory(IntPtr buffer, ulong address, uint length)
        {
            if (!Initialization.IsInitialized) return StatusCodes.NOT_INITIALIZED;
            for (uint i = 0; i < length; i++) Marshal.WriteByte(buffer, (int)i, Platform.ReadMemory(address + i));
            return StatusCodes.SUCCESS;
        }

        /// <summary>Copies length bytes from buffer into physical memory at address.</summary>
        public static uint WritePhysicalMemory(IntPtr buffer, ulong address, uint length)
        {
            if (!Initialization.IsInitialized) return StatusCodes.NOT_INITIALIZED;
            for (uint i = 0; i < length; i++) Platform.WriteMemory(address + i, Marshal.ReadByte(buffer, (int)i));
            SpiController.AfterWrite(address, length);
            return StatusCodes.SUCCESS;
        }
    }
}
