using Microsoft.Win32;

namespace Common {
    /// <summary>
    /// Looks up installed Windows Installer products.
    /// </summary>
    public static class MsiUtilities {
        private const string UNINSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>
        /// True when the product code, e.g. "{A402B57E-...}", is registered as installed in either
        /// registry view.
        /// </summary>
        public static bool IsProductInstalled(string productCode) {
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 }) {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey key = hklm.OpenSubKey(UNINSTALL_KEY + productCode)) {
                    if (key != null) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
