// Stand-in for the NAL driver library's unmanaged array of device locations, read through a moving pointer.
using System;
using System.Runtime.InteropServices;

namespace NALWIN
{
    public class UnmanagedStruct : IDeviceLocation, IDisposable
    {
        private static readonly int EntrySize = Marshal.SizeOf(typeof(PciLocation));
        private IntPtr _buffer;
        private readonly uint _count;
        private uint _index;

        public UnmanagedStruct(UnmanagedStructType type, uint count)
        {
            _count = Math.Max(count, 1);
            _buffer = Marshal.AllocHGlobal(EntrySize * (int)_count);
            Memory.Memset(_buffer, 0, (uint)(EntrySize * _count));
        }

        internal uint Count { get { return _count; } }

        internal IntPtr Pointer { get { return IntPtr.Add(_buffer, EntrySize * (int)_index); } }

        internal void Set(uint index, PciLocation location)
        {
            Marshal.StructureToPtr(location, IntPtr.Add(_buffer, EntrySize * (int)index), false);
        }

        public PciLocation pci { get { return (PciLocation)Marshal.PtrToStructure(Pointer, typeof(PciLocation)); } }

        public void IncrementUnmanagedStructPointer(uint entries)
        {
            if (_index + entries >= _count) throw new IndexOutOfRangeException("Pointer moved past the last device location.");
            _index += entries;
        }

        public void Dispose()
        {
            if (_buffer != IntPtr.Zero) Marshal.FreeHGlobal(_buffer);
            _buffer = IntPtr.Zero;
        }
    }
}
