/*
 * Joins a record of string fields into one comma-separated line and splits such a line back into
 * fields, writing each comma inside a field as an escape token so that splitting on commas gives
 * back the fields; it also resizes string lists and turns possibly null objects into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PelteRex.CommonResources.CSVDataFiles
{
    internal static class ExtensionMethods
    {
        private const char DELIMITER = ',';
        private const string DELIMITER_ESCAPE = "&#44;";

        internal static string ToLine(this IEnumerable<string> record)
        {
            return string.Join(DELIMITER.ToString(CultureInfo.InvariantCulture), record.Select(Escape));
        }

        internal static string[] ToRecord(this string line)
        {
            // A null or empty line yields zero fields, not one empty field.
            return line.IsNullOrEmpty() ? new string[] {} : line.Split(DELIMITER).Select(Unescape).ToArray();
        }

        /// <summary>
        /// Pads with empty strings or trims from the end; for example, a count of 3 with newSize 5
        /// appends two empty strings.
        /// </summary>
        internal static void Resize(this List<string> list, int newSize)
        {
            if (newSize > list.Count)
            {
                list.AddRange(Enumerable.Repeat(string.Empty, newSize - list.Count));
            }
            else if (list.Count > newSize)
            {
                list.RemoveRange(newSize, list.Count - newSize);
            }
        }

        private static string Escape(this string s)
        {
            return s.Replace(DELIMITER.ToString(), DELIMITER_ESCAPE);
        }

        private static string Unescape(this string s)
        {
            return s.Replace(DELIMITER_ESCAPE, DELIMITER.ToString());
        }

        internal static string SafeToString(this object obj, string defaultValue)
        {
            return obj == null ? defaultValue : obj.ToString();
        }
    }
}
