using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace AuthenticateCheck.Common {
    /// <summary>
    /// Operating system facts and registry reads shared by the checks.
    /// </summary>
    public static class OperatingSystemUtils {
        private const string CURRENT_VERSION_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const uint ERROR_FILE_NOT_FOUND = 2;

        public enum RegHive : uint {
            HKEY_CLASSES_ROOT = 0x80000000,
            HKEY_CURRENT_USER = 0x80000001,
            HKEY_LOCAL_MACHINE = 0x80000002,
            HKEY_USERS = 0x80000003,
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64DisableWow64FsRedirection(ref IntPtr oldValue);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64RevertWow64FsRedirection(IntPtr oldValue);

        [ThreadStatic]
        private static IntPtr _wow64OldValue;

        private static bool IsWow64Process {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess; }
        }

        public static bool Is64BitOperatingSystem {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// Lets a 32-bit process on a 64-bit Windows see the native system folders until
        /// Wow64RevertWow64FsRedirection. Elsewhere there is no redirection to turn off.
        /// </summary>
        public static void Wow64DisableWow64FsRedirection() {
            if (IsWow64Process) {
                Wow64DisableWow64FsRedirection(ref _wow64OldValue);
            }
        }

        public static void Wow64RevertWow64FsRedirection() {
            if (IsWow64Process) {
                Wow64RevertWow64FsRedirection(_wow64OldValue);
            }
        }

        /// <summary>
        /// The update build revision (UBR) of Windows 10, 0 when the registry does not hold it.
        /// </summary>
        public static int Win10OSUBRValue {
            get {
                using (RegistryKey key = OpenLocalMachineKey(CURRENT_VERSION_KEY, false)) {
                    object value = key == null ? null : key.GetValue("UBR");
                    return value == null ? 0 : Convert.ToInt32(value);
                }
            }
        }

        public static bool IsWindowsServer() {
            using (RegistryKey key = OpenLocalMachineKey(CURRENT_VERSION_KEY, false)) {
                string installationType = key == null ? null : key.GetValue("InstallationType") as string;
                return installationType != null && installationType.IndexOf("Server", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// The Windows name for a version, e.g. "Windows 10"; other versions give their numbers.
        /// </summary>
        public static string SimpleUserFriendlyString(Version version) {
            if (version == null) {
                return string.Empty;
            }
            switch (version.Major * 10 + version.Minor) {
                case 61: return "Windows 7";
                case 62: return "Windows 8";
                case 63: return "Windows 8.1";
                case 100: return "Windows 10";
                default: return "OS version " + version.ToString(2);
            }
        }

        /// <summary>
        /// The Windows name with its build, e.g. "Windows 10 (Build 17763)".
        /// </summary>
        public static string UserFriendlyString(Version version) {
            if (version == null) {
                return string.Empty;
            }
            return string.Format("{0} (Build {1})", SimpleUserFriendlyString(version), version.Build);
        }

        /// <summary>
        /// Reads a string value under HKEY_LOCAL_MACHINE from the 32-bit or the 64-bit view; null
        /// when the key or the value is missing.
        /// </summary>
        public static string readRegistryString(string subKey, string valueName, bool checking32Bit) {
            using (RegistryKey key = OpenLocalMachineKey(subKey, checking32Bit)) {
                return key == null ? null : key.GetValue(valueName) as string;
            }
        }

        /// <summary>
        /// Opens a registry key as the Win32 call of that name does: 0 when the key opens, else
        /// ERROR_FILE_NOT_FOUND. The handle is not kept open.
        /// </summary>
        public static uint RegOpenKeyEx(RegHive hive, string subKey, uint options, int samDesired, out UIntPtr handle) {
            handle = UIntPtr.Zero;
            RegistryHive registryHive;
            switch (hive) {
                case RegHive.HKEY_CLASSES_ROOT: registryHive = RegistryHive.ClassesRoot; break;
                case RegHive.HKEY_CURRENT_USER: registryHive = RegistryHive.CurrentUser; break;
                case RegHive.HKEY_USERS: registryHive = RegistryHive.Users; break;
                default: registryHive = RegistryHive.LocalMachine; break;
            }
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(subKey)) {
                return key == null ? ERROR_FILE_NOT_FOUND : 0;
            }
        }

        private static RegistryKey OpenLocalMachineKey(string subKey, bool view32Bit) {
            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view32Bit ? RegistryView.Registry32 : RegistryView.Registry64)) {
                return hklm.OpenSubKey(subKey);
            }
        }
    }
}
