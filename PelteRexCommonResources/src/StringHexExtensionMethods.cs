using System;

namespace PelteRex.CommonResources
{
    /// <summary>
    /// String helpers for hex text.
    /// </summary>
    public static class StringHexExtensionMethods
    {
        private const string HexPrefix = "0x";

        /// <summary>
        /// Removes the "0x" prefix of a hexadecimal string
        /// </summary>
        /// <param name="hexString">Hexadecimal string</param>
        /// <returns>The string without prefix</returns>
        public static string RemoveHexPrefix(this string hexString)
        {
            // Only a lowercase "0x" is removed. "0X" is left in place, and null or empty input is
            // returned unchanged.
            if (!string.IsNullOrEmpty(hexString) && hexString.StartsWith(HexPrefix))
            {
                hexString = hexString.Remove(0, HexPrefix.Length);
            }

            return hexString;
        }

        /// <summary>
        /// Converts a hexadecimal string to an integer
        /// </summary>
        /// <param name="hexString">Hexadecimal string</param>
        public static int ToHex(this string hexString)
        {
            // Despite the name, this parses hex into an int. Convert accepts an optional "0x"
            // prefix, and values above 7FFFFFFF come back negative.
            return Convert.ToInt32(hexString, 16);
        }

        /// <summary>
        /// Converts a hexadecimal string to its bytes
        /// </summary>
        /// <param name="hexString">Hexadecimal string</param>
        public static byte[] ByteFromStringHex(this string hexString)
        {
            // Expects an even length with no prefix. For example, "0AFF" gives {0x0A, 0xFF}; with
            // an odd length, the last Substring call throws.
            var length = hexString.Length;
            var bytes = new byte[length / 2];
            for (var i = 0; i < length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }

            return bytes;
        }
    }
}
