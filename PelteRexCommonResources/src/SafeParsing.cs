using System;
using System.Globalization;

namespace PelteRex.CommonResources
{
    /// <summary>
    /// Helpers to simplify parsing of strings to double and float
    /// </summary>
    public static class SafeParsing
    {
        /// <summary>
        /// Returns the double conversion of the string value. 
        /// If the value can be parsed it will be stored in the out parameter and the function will return true, otherwise it will return false.
        /// </summary>
        /// <param name="value">String to convert</param>
        /// <param name="defaultValue">Conversion result</param>
        public static bool GetDouble(string value, out double defaultValue)
        {
            // NumberStyles.Any with the invariant culture accepts currency symbols, thousands
            // separators and exponents, with '.' as the decimal point. On failure the out value is
            // NaN, not 0.
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
            {
                defaultValue = double.NaN;
                return false;
            }
            else
            {
                defaultValue = result;
                return true;
            }
        }

        /// <summary>
        /// Returns the float conversion of the string value. 
        /// If the value can be parsed it will be stored in the out parameter and the function will return true, otherwise it will return false.
        /// </summary>
        /// <param name="value">String to convert</param>
        /// <param name="defaultValue">Conversion result</param>
        public static bool GetFloat(string value, out float defaultValue)
        {
            // Same rules as GetDouble. Values outside the float range give infinity rather than a
            // failure.
            if (!float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out float result))
            {
                defaultValue = float.NaN;
                return false;
            }
            else
            {
                defaultValue = result;
                return true;
            }
        }
    }
}
