using System;
using Microsoft.Win32;

namespace Utils.RegistryHandler
{
    /// <summary>
    /// The registry of this machine; entry paths are full key names (HKEY_LOCAL_MACHINE\...).
    /// A value that is read back is its text; the error message is null when the value was found.
    /// </summary>
    public class RegistryHandler : IRegistry
    {
        public string GetValueFromRegistry(string entryPath, string key, out string errorMessage)
        {
            object value = Registry.GetValue(entryPath, key, null);
            errorMessage = value == null ? string.Format("A key with the name: {0} does not exist under the path {1} at registry.", key, entryPath) : null;
            return value?.ToString();
        }

        public bool SetValueAtRegistry(string entryPath, string keyNameUnderEntry, object expectedValue, out string errorMessage)
        {
            return SetValueAtRegistryWithValueKind(entryPath, keyNameUnderEntry, expectedValue, null, out errorMessage);
        }

        /// <summary>
        /// Writes the value (of the kind named, else as its own type) and reports whether it reads back equal.
        /// </summary>
        public bool SetValueAtRegistryWithValueKind(string entryPath, string keyNameUnderEntry, object expectedValue, string valueKind, out string errorMessage)
        {
            if (string.IsNullOrEmpty(valueKind))
                Registry.SetValue(entryPath, keyNameUnderEntry, expectedValue);
            else if (Enum.TryParse(valueKind, out RegistryValueKind kind))
                Registry.SetValue(entryPath, keyNameUnderEntry, expectedValue, kind);
            else
            {
                errorMessage = string.Format("Invalid registry Value Kind {0}", valueKind);
                return false;
            }
            return GetValueFromRegistry(entryPath, keyNameUnderEntry, out errorMessage) == Convert.ToString(expectedValue);
        }

        public bool CheckIfEntryExistAtRegistry(string entryPath)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(entryPath))
                return key != null;
        }
    }
}
