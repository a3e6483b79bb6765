namespace PortableDeviceApiLib
{
    using System;
    using System.Security;
    using System.Runtime.InteropServices;
    /// <summary>
    /// This interface is used to add and retrieve properties from value collections.<br />  It may also be used in the future to add support for more value types in the PROPVARIANT structure used with the client API.<br />  The order of properties in this object is persisted inside it.
    /// </summary>
    [ComImport()]
    [GuidAttribute("6848F6F2-3155-4F86-B6F5-263EEEAB3143")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifierAttribute()]
    public interface IPortableDeviceValues
    {
        /// <summary>
        /// This method retrieves the number of values stored in this IPortableDeviceValues object.
        /// </summary>
        /// <param name="pcelt">The total number of values stored in this IPortableDeviceValues object.</param>
        void GetCount([In()] ref  uint pcelt);
        /// <summary>
        /// This method non-destructively reads a value from this IPortableDeviceValues object.
        /// </summary>
        /// <param name="index">The index of the value to read.</param>
        /// <param name="pKey">The PROPERTYKEY of the value read.</param>
        /// <param name="pValue">The value read.</param>
        void GetAt([In()] uint index,
            [In(), Out()] ref _tagpropertykey pKey,
            [In(), Out()] ref tag_inner_PROPVARIANT pValue);
        /// <summary>
        /// This method adds or updates the specified value to this IPortableDeviceValues object.
        /// </summary>
        /// <param name="key">The PROPERTYKEY for the value to write.</param>
        /// <param name="pValue">The value to write.</param>
        void SetValue([In()] ref _tagpropertykey key,
            [In()] ref tag_inner_PROPVARIANT pValue);
    }
    /// <summary>
    /// PROPERTYKEY
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [TypeIdentifierAttribute("1f001332-1a57-4934-be31-affc99f4ee0a", "PortableDeviceApiLib._tagpropertykey")]
    public struct _tagpropertykey
    {
        /// <summary>
        /// GUID fmtid
        /// </summary>
        public System.Guid fmtid;
        /// <summary>
        /// DWORD pid
        /// </summary>
        public uint pid;
    }
    /// <summary>
    /// tag_inner_PROPVARIANT
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 8)]
    [TypeIdentifierAttribute("1f001332-1a57-4934-be31-affc99f4ee0a", "PortableDeviceApiLib.tag_inner_PROPVARIANT")]
    public struct tag_inner_PROPVARIANT
    {
        /// <summary>
        /// unsigned short vt
        /// </summary>
        public ushort vt;
        /// <summary>
        /// unsigned char wReserved1
        /// </summary>
        public byte wReserved1;
        /// <summary>
        /// unsigned char wReserved2
        /// </summary>
        public byte wReserved2;
        /// <summary>
        /// unsigned long wReserved3
        /// </summary>
        public uint wReserved3;
        /// <summary>
        /// <para>__MIDL___MIDL_itf_PortableDeviceApi_0001_0000_0001 __MIDL____MIDL_itf_PortableDeviceApi_0001_00000001</para><para>(See the __MIDL___MIDL_itf_PortableDeviceApi_0001_0000_0001 type for details.)</para>
        /// </summary>
        public __MIDL___MIDL_itf_PortableDeviceApi_0001_0000_0001 __MIDL____MIDL_itf_PortableDeviceApi_0001_00000001;
    }
}
