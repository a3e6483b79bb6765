using System;
using System.Linq;
using Microsoft.Win32;

namespace Utils
{
    /// <summary>
    /// Reads of the local registry.
    /// </summary>
    public static class RegistryUtils
    {
        /// <summary>
        /// The default value of a key under HKEY_CURRENT_USER, or null when the key or value is missing.
        /// </summary>
        public static string GetSubRegistryKeyValue(string subKeyPath)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKeyPath))
            {
                return key?.GetValue(string.Empty) as string;
            }
        }

        /// <summary>
        /// The full names (HKEY_LOCAL_MACHINE\...) of the subkeys of an HKEY_LOCAL_MACHINE key (named
        /// with or without its hive) whose value valueName equals recognizedValue (ignoring case), in
        /// the registry's order; none when the key is missing.
        /// </summary>
        public static string[] FindRegistryKeyByRecognizedValueMultiple(string keyPath, string valueName, string recognizedValue)
        {
            const string hive = "HKEY_LOCAL_MACHINE\\";
            if (keyPath.StartsWith(hive, StringComparison.OrdinalIgnoreCase))
                keyPath = keyPath.Substring(hive.Length);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (key == null)
                    return new string[0];
                return key.GetSubKeyNames().Where(name =>
                {
                    using (RegistryKey subKey = key.OpenSubKey(name))
                    {
                        return string.Equals(subKey?.GetValue(valueName) as string, recognizedValue, StringComparison.OrdinalIgnoreCase);
                    }
                }).Select(name => hive + keyPath + "\\" + name).ToArray();
            }
        }
    }
}
