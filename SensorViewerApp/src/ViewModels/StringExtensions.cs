/*
 * Adds a Contains overload that accepts a StringComparison, for example for case-insensitive
 * matching.
 */
using System;

namespace SensorViewer.App.ViewModels
{
    public static class StringExtensions
    {
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source.IndexOf(toCheck, comp) >= 0;
        }
    }
}
