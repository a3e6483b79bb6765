using System;
using System.Security.Cryptography;
using System.Text;

namespace Utils
{
    /// <summary>
    /// Encrypts strings for the current user (DPAPI) so that passwords are not stored in clear
    /// text; the cipher text is Base64.
    /// </summary>
    public static class DataProtection
    {
        public static string EncryptString(string clearText)
        {
            byte[] data = Encoding.UTF8.GetBytes(clearText ?? string.Empty);
            return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Returns an empty string when the text is not something this user encrypted (plain text,
        /// bad Base64 or another user's key).
        /// </summary>
        public static string DecryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }

            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(cipherText), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return string.Empty;
            }
            catch (CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}
