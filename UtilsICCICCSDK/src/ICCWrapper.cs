using System;
using System.Runtime.InteropServices;

namespace UtilsICC.ICCSDK
{
    /// <summary>
    /// The ICC SDK library's entry points and the structures they fill.
    /// </summary>
    public static class ICCWrapper
    {
        private const string IccLib = "IccLib.dll";

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ICC_GET_CLOCK_SETTINGSEx
        {
            /// <summary>The current frequency, in kHz.</summary>
            public uint Frequency;
            public byte SscPercent;
            public byte MaxSscPercent;
            public uint MinFrequency;
            public uint MaxFrequency;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ICC_SET_CLOCK_SETTINGSEx
        {
            /// <summary>The frequency to set, in kHz.</summary>
            public uint UserFrequency;
            public byte SscPercent;
            [MarshalAs(UnmanagedType.U1)]
            public bool SetToDefault;
            [MarshalAs(UnmanagedType.U1)]
            public bool ForcePowerFlow;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ICC_MPHY_VERSION
        {
            public ushort Base_CRC;
            public byte Ver;
            public byte Product;
            public byte Stepping;
        }

        /// <summary>The SDK's message for a status code (an ANSI string the library owns).</summary>
        [DllImport(IccLib)]
        public static extern IntPtr GetErrorStringByCode(uint status);

        [DllImport(IccLib)]
        public static extern uint IccLibGetClockSettingsEx(ref ICC_GET_CLOCK_SETTINGSEx settings);

        [DllImport(IccLib)]
        public static extern uint IccLibSetClockSettingsEx(ref ICC_SET_CLOCK_SETTINGSEx settings);

        /// <summary>Reads up to length bytes of the MPHY table from offset; tableLength gives the table's size.</summary>
        [DllImport(IccLib)]
        public static extern uint IccLibGetMphySettingsWrapper(uint length, int offset, [Out] byte[] buffer, ref uint bytesRead, ref uint tableLength);

        /// <summary>Applies the MPHY table held in the file.</summary>
        [DllImport(IccLib)]
        public static extern uint IccLibSetMphySettingsWrapper([MarshalAs(UnmanagedType.LPStr)] string path);

        [DllImport(IccLib)]
        public static extern uint IccLibGetMphyVersion(ref ICC_MPHY_VERSION version);
    }
}
