// Stand-in for the Windows Portable Devices value collection (IPortableDeviceValues, COM) that the Windows 7
// Sensor API hands out for a property holding one value per data field, such as the change sensitivity:
// the three methods the viewer calls, in their COM order, so that its own interop declaration of the
// interface (same IID) reaches them.
using System.Runtime.InteropServices;
using Windows7.Sensors.Internal;

namespace Windows7.Sensors.PortableDevices
{
    [ComImport, Guid("6848F6F2-3155-4F86-B6F5-263EEEAB3143"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceValues
    {
        void GetCount([In] ref uint pcelt);

        void GetAt([In] uint index, [In, Out] ref PropertyKey pKey, [In, Out] ref PROPVARIANT pValue);

        void SetValue([In] ref PropertyKey key, [In] ref PROPVARIANT pValue);
    }
}
