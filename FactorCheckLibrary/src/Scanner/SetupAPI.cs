using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace FactorCheckLibrary.Scanner
{
    /// <summary>
    /// The Windows SetupAPI and configuration manager calls that enumerate devices of a class.
    /// </summary>
    public class SetupAPI
    {
        public const int ERROR_NO_MORE_ITEMS = 259;

        [Flags]
        public enum DIGetClassFlags : uint
        {
            DIGCF_DEFAULT = 0x01,
            DIGCF_PRESENT = 0x02,
            DIGCF_ALLCLASSES = 0x04,
            DIGCF_PROFILE = 0x08,
            DIGCF_DEVICEINTERFACE = 0x10,
        }

        [Flags]
        public enum DeviceStatus : uint
        {
            DN_DRIVER_LOADED = 0x00000002,
            DN_STARTED = 0x00000008,
        }

        public enum RegPropertyType : uint
        {
            SPDRP_DEVICEDESC = 0x00000000,
            SPDRP_HARDWAREID = 0x00000001,
        }

        private const int REG_SZ = 1;
        private const int REG_MULTI_SZ = 7;

        [StructLayout(LayoutKind.Sequential)]
        public struct DevInfoData
        {
            public int size;
            public Guid classGuid;
            public uint devInst;
            public IntPtr reserved;
        }

        public class SafeDevInfoHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            public SafeDevInfoHandle() : base(true)
            {
            }

            protected override bool ReleaseHandle()
            {
                return Wrappers.SetupDiDestroyDeviceInfoList(handle);
            }
        }

        public static class Wrappers
        {
            [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern SafeDevInfoHandle SetupDiGetClassDevs(ref Guid classGuid, string enumerator, IntPtr hwndParent, DIGetClassFlags flags);

            [DllImport("setupapi.dll", SetLastError = true)]
            public static extern bool SetupDiEnumDeviceInfo(SafeDevInfoHandle deviceInfoSet, uint memberIndex, ref DevInfoData deviceInfoData);

            [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern bool SetupDiGetDeviceRegistryProperty(SafeDevInfoHandle deviceInfoSet, ref DevInfoData deviceInfoData, RegPropertyType property, out int propertyRegDataType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize);

            [DllImport("setupapi.dll", SetLastError = true)]
            public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

            [DllImport("cfgmgr32.dll", SetLastError = true)]
            public static extern int CM_Get_DevNode_Status(out uint status, out uint problemNumber, uint devInst, int flags);
        }

        /// <summary>
        /// A string property as a string, a multi-string property (such as the hardware IDs) as a
        /// List of strings; null when the device doesn't have it.
        /// </summary>
        public static object GetRegistryProperty(SafeDevInfoHandle deviceInfoSet, ref DevInfoData deviceInfoData, RegPropertyType property)
        {
            int dataType;
            int requiredSize;
            Wrappers.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, property, out dataType, null, 0, out requiredSize);
            if (requiredSize <= 0)
            {
                return null;
            }
            byte[] buffer = new byte[requiredSize];
            if (!Wrappers.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, property, out dataType, buffer, buffer.Length, out requiredSize))
            {
                return null;
            }
            string text = Encoding.Unicode.GetString(buffer, 0, requiredSize);
            if (dataType == REG_MULTI_SZ)
            {
                return new List<string>(text.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return text.TrimEnd('\0');
        }
    }
}
