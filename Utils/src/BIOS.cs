using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Utils
{
    /// <summary>
    /// Facts about the firmware this machine booted from.
    /// </summary>
    public static class BIOS
    {
        private const uint FirmwareTypeUefi = 2;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetFirmwareType(out uint firmwareType);

        /// <summary>
        /// "UEFI" when the machine booted through UEFI, else "Legacy".
        /// </summary>
        public static string BootMode()
        {
            bool uefi = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? GetFirmwareType(out uint type) && type == FirmwareTypeUefi
                : Directory.Exists("/sys/firmware/efi");
            return uefi ? "UEFI" : "Legacy";
        }
    }
}
