using System;
using System.Runtime.InteropServices;

/*
Networking reference: 
https://msdn.microsoft.com/en-us/library/windows/desktop/aa385353(v=vs.85).aspx
https://msdn.microsoft.com/en-us/library/windows/desktop/aa385434(v=vs.85).aspx
*/
namespace OSUtils
{
    /// <summary>
    /// Thin pass-through wrappers over the NativeMethods WNet calls, plus the NETRESOURCE layout
    /// and flag values those calls expect.
    /// </summary>
    internal class WindowsNetwork
    {
        /// <summary>
        /// Field order must match the native NETRESOURCE: four ints, then four string pointers. The
        /// ints take 16 bytes, so the pointers need no padding, and Pack = 1 changes nothing. The
        /// size is 16 + 4 × 8 = 48 bytes in a 64-bit process and 32 in a 32-bit one. With
        /// CharSet.Ansi, LPTStr strings are marshaled as ANSI char*.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct NETRESOURCE
        {
            /// <summary>
            /// The shown callers set only dwType, lpLocalName and lpRemoteName; every other field
            /// stays 0 or null.
            /// </summary>
            public int dwScope;

            public int dwType;

            public int dwDisplayType;

            public int dwUsage;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpLocalName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpRemoteName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpComment;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpProvider;
        }

        /// <summary>
        /// RESOURCE_* values belong in dwScope, RESOURCETYPE_* in dwType, RESOURCEDISPLAYTYPE_* in
        /// dwDisplayType and RESOURCEUSAGE_* in dwUsage.
        /// </summary>
        public const int
            RESOURCE_CONNECTED = 0x1,
            RESOURCE_GLOBALNET = 0x2,
            RESOURCE_REMEMBERED = 0x3,
            RESOURCETYPE_ANY = 0x0,
            RESOURCETYPE_DISK = 0x1,
            RESOURCETYPE_PRINT = 0x2,
            RESOURCEDISPLAYTYPE_GENERIC = 0x0,
            RESOURCEDISPLAYTYPE_DOMAIN = 0x1,
            RESOURCEDISPLAYTYPE_SERVER = 0x2,
            RESOURCEDISPLAYTYPE_SHARE = 0x3,
            RESOURCEDISPLAYTYPE_FILE = 0x4,
            RESOURCEDISPLAYTYPE_GROUP = 0x5,
            RESOURCEDISPLAYTYPE_NETWORK = 0x6,
            RESOURCEDISPLAYTYPE_ROOT = 0x7,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 0x8,
            RESOURCEDISPLAYTYPE_DIRECTORY = 0x9,
            RESOURCEDISPLAYTYPE_TREE = 0xa,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 0xb,
            RESOURCEUSAGE_CONNECTABLE = 0x00000001,
            RESOURCEUSAGE_CONTAINER = 0x00000002,
            RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,
            RESOURCEUSAGE_SIBLING = 0x00000008,
            RESOURCEUSAGE_ATTACHED = 0x00000010;

        //The network resource connection should be remembered and restored at logon.
        public const int CONNECT_UPDATE_PROFILE = 0x00000001;

        //Ignored
        public const int CONNECT_UPDATE_RECENT = 0x00000002;

        //The connection is made for temporary use and can be released quickly.
        public const int CONNECT_TEMPORARY = 0x00000004;


        /// <summary>
        /// INTERACTIVE lets the system ask the user for credentials; PROMPT makes it ask instead of
        /// using defaults. The shown callers pass 0, so no UI is ever shown.
        /// </summary>
        public const int CONNECT_INTERACTIVE = 0x00000008;
        public const int CONNECT_PROMPT = 0x00000010;

        //Ignored
        public const int CONNECT_NEED_DRIVE = 0x00000020;

        //Increments the connection's reference count. : Don’t use this flag and CONNECT_REDIRECT together
        public const int CONNECT_REFCOUNT = 0x00000040;

        //Connect the local device given in the lpLocalName parameter to the network even though the local device is already being redirected to a network. Using the WNetAddConnection3 function with CONNECT_REDIRECT is equivalent
        //to using the WNetRestoreSingleConnection function.
        public const int CONNECT_REDIRECT = 0x00000080;

        //Ignored
        public const int CONNECT_LOCALDRIVE = 0x00000100;

        //Ignored
        public const int CONNECT_CURRENT_MEDIA = 0x00000200;

        //Don’t make the connection until it is used.
        public const int CONNECT_DEFERRED = 0x00000400;

        //Ignored
        public const int CONNECT_COMMANDLINE = 0x00000800;

        //Enables saving connection passwords entered by users. By default, passwords are encrypted by using the currently logged-on user's security context.
        public const int CONNECT_CMD_SAVECRED = 0x00001000;

        /// <summary>
        /// Returns 0 on success and a Win32 error code otherwise.
        /// </summary>
        public static int WNetAddConnection2(IntPtr lpNetResource, string lpPassword, string lpUserName, int dwFlags)
        {
            return NativeMethods.WNetAddConnection2(
                lpNetResource,
                lpPassword,
                lpUserName,
                dwFlags);
        }

        /// <summary>
        /// lpName is the UNC name or device that was connected; fForce true disconnects even with
        /// open files or jobs.
        /// </summary>
        public static int WNetCancelConnection2(string lpName, int dwFlags, bool fForce)
        {
            return NativeMethods.WNetCancelConnection2(
                lpName,
                dwFlags,
                fForce);
        }

        /// <summary>
        /// lpBufferSize is in/out (the capacity of lpAccessName, then the size needed), and
        /// lpResult receives the connection result flags.
        /// </summary>
        public static int WNetUseConnection(IntPtr hwndOwner, IntPtr lpNetResource, string lpPassword, string lpUserID, int dwFlags, string lpAccessName, ref int lpBufferSize, out int lpResult)
        {
            return NativeMethods.WNetUseConnection(hwndOwner, lpNetResource, lpPassword, lpUserID, dwFlags, lpAccessName, ref lpBufferSize, out lpResult);
        }

    }
}
