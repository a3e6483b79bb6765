// Stand-in for a Windows Portable Devices value collection (see IPortableDeviceValues.cs): the values
// by key, in the order they were added; a caller gets it as a COM object, as from the Sensor API.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Windows7.Sensors.Internal;

namespace Windows7.Sensors.PortableDevices
{
    [ComVisible(true)]
    public class PortableDeviceValues : IPortableDeviceValues
    {
        private static readonly Type ComObject = Type.GetType("System.__ComObject");
        private readonly List<PropertyKey> _keys = new List<PropertyKey>();
        private readonly List<PROPVARIANT> _values = new List<PROPVARIANT>();

        public void GetCount(ref uint pcelt)
        {
            pcelt = (uint)_keys.Count;
        }

        public void GetAt(uint index, ref PropertyKey pKey, ref PROPVARIANT pValue)
        {
            pKey = _keys[(int)index];
            pValue = _values[(int)index];
        }

        public void SetValue(ref PropertyKey key, ref PROPVARIANT pValue)
        {
            int index = _keys.IndexOf(key);
            if (index < 0)
            {
                _keys.Add(key);
                _values.Add(pValue);
            }
            else
            {
                _values[index] = pValue;
            }
        }

        /// <summary>The value of a key as a number, 0 where the key has none.</summary>
        public double ValueOf(PropertyKey key)
        {
            int index = _keys.IndexOf(key);
            return index < 0 ? 0 : Convert.ToDouble(_values[index].Value);
        }

        /// <summary>This collection as a COM object of its own, which the caller releases when done.</summary>
        public object AsComObject()
        {
            return Marshal.GetTypedObjectForIUnknown(Marshal.GetIUnknownForObject(this), ComObject);
        }

        /// <summary>The collection behind a COM object that AsComObject gave, else the value itself.</summary>
        public static object FromComObject(object value)
        {
            return value != null && Marshal.IsComObject(value) ? Marshal.GetObjectForIUnknown(Marshal.GetIUnknownForObject(value)) : value;
        }
    }
}
