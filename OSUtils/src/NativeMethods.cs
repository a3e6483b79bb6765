/*
 * Declares P/Invoke signatures for Windows system queries, user logon and token handling, and
 * network share connections, plus the structs that the system queries fill. The structs are passed
 * by ref and use the default sequential layout, so their field order and widths must match the
 * native layouts.
 */
using System;
using System.Runtime.InteropServices;

namespace OSUtils
{
  internal static class NativeMethods
  {
    [DllImport("kernel32.dll", EntryPoint = "GetNativeSystemInfo")]
    internal static extern void GetNativeSystemInfo(ref NativeMethods.SystemInfo systemInfo);

    [DllImport("kernel32.dll", EntryPoint = "GetVersionEx")]
    internal static extern bool GetVersionEx(ref NativeMethods.OSVersionInfo osVersionInfo);

    /// <summary>
    /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error after a false
    /// return. On success, phToken receives a token handle that the caller must release with
    /// CloseHandle.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    internal static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    internal static extern bool CloseHandle(IntPtr handle);

    [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern bool DuplicateToken(IntPtr ExistingTokenHandle, int SECURITY_IMPERSONATION_LEVEL, ref IntPtr DuplicateTokenHandle);

    /// <summary>
    /// The WNet functions return a Win32 error code directly, with zero meaning success, rather
    /// than setting the last-error value.
    /// </summary>
    [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
    internal static extern int WNetAddConnection2(IntPtr lpNetResource, string lpPassword, string lpUserName, int dwFlags);

    [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
    internal static extern int WNetUseConnection(IntPtr hwndOwner, IntPtr lpNetResource, string lpPassword, string lpUserID, int dwFlags, string lpAccessName, ref int lpBufferSize, out int lpResult);

    [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
    internal static extern int WNetCancelConnection2(string lpName, int dwFlags, bool fForce);

    internal struct OSVersionInfo
    {
      /// <summary>
      /// Must be set to the struct's marshalled size before calling GetVersionEx, or the call
      /// fails.
      /// </summary>
      public int OSVersionInfoSize;
      public int majorVersion;
      public int minorVersion;
      public int buildNumber;
      public int platformId;
      /// <summary>
      /// Marshalled inline as a fixed 128-character buffer, matching the native array size.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
      public string szCSDVersion;
      public short servicePackMajor;
      public short servicePackMinor;
      public short suiteMask;
      public byte productType;
      public byte reserved;
    }

    internal struct SystemInfo
    {
      public ushort processorArchitecture;
      public ushort reserved;
      public uint pageSize;
      /// <summary>
      /// IntPtr and UIntPtr fields change width between 32-bit and 64-bit processes, so the
      /// struct's size follows the process bitness.
      /// </summary>
      public IntPtr lpMinAppAddress;
      public IntPtr lpMaxAppAddress;
      public UIntPtr activeProcessorMask;
      public uint numOfProcessors;
      public uint processorType;
      public uint allocationGranularity;
      public ushort processorLevel;
      public ushort processorRevision;
    }
  }
}
