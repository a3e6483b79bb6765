namespace PortableDeviceApiLib
{
    using System;
    using System.Runtime.InteropServices;
    /// <summary>
    /// The value part of tag_inner_PROPVARIANT: one 8-byte slot read as a number or a pointer.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Explicit, Pack = 8)]
    public struct __MIDL___MIDL_itf_PortableDeviceApi_0001_0000_0001
    {
        [FieldOffset(0)]
        public long hVal;
        [FieldOffset(0)]
        public IntPtr pwszVal;
    }
}
