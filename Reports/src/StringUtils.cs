/*
 * Extension method that reports whether a string contains a substring under a given comparison,
 * returning false for a null string.
 */
using System;

namespace Reports
{
    public static class StringUtils
    {
        public static bool Contains(this string originalStr, string subStr, StringComparison strComparison)
        {
            if (originalStr == null)
            {
                return false;
            }
            return originalStr.IndexOf(subStr, strComparison) > -1;
        }
    }
}
