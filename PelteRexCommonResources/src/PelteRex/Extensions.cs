using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PelteRex
{
    /// <summary>
    /// Original Extensions for Automation
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Creates a delimited SubArray out of a normal array Object
        /// </summary>
        /// <param name="data"> The dataArray to be delimited into a SubArray </param>
        /// <param name="index"> The Index of the Minimum Value of the SubArray </param>
        /// <param name="length"> The Length of the new SubArray </param>
        /// <returns> An array of the Same Type, with the supplied length & index </returns>
        public static T[] SubArray<T>(this T[] data, uint index, uint length)
        {
            // Array.Copy throws when index + length goes past the end of data, so callers must
            // keep the range inside the source.
            var result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// Safely adds or updates a value in the dictionary as appropriate.
        /// </summary>
        /// <typeparam name="T1">The dictionary's key type</typeparam>
        /// <typeparam name="T2">The dictionary's value type</typeparam>
        /// <param name="dictionary">The dictionary to add to</param>
        /// <param name="key">The key of the value to add</param>
        /// <param name="value">The value to add</param>
        public static void AddSafe<T1, T2>(this Dictionary<T1, List<T2>> dictionary, T1 key, T2 value)
        {
            // Appends to the existing list for the key instead of replacing it, so values gather
            // under one key.
            if (dictionary.ContainsKey(key))
            {
                dictionary[key].Add(value);
            }
            else
            {
                dictionary.Add(key, new List<T2> { value });
            }
        }

        /// <summary>
        /// Safely adds or updates values in the dictionary as appropriate.
        /// </summary>
        /// <typeparam name="T1">The dictionary's key type</typeparam>
        /// <typeparam name="T2">The dictionary's value type</typeparam>
        /// <param name="dictionary">The dictionary to add to</param>
        /// <param name="key">The key of the values to add</param>
        /// <param name="value">The value to add</param>
        public static void AddRangeSafe<T1, T2>(this Dictionary<T1, List<T2>> dictionary, T1 key, IEnumerable<T2> value)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary[key].AddRange(value);
            }
            else
            {
                // The new list copies the items, so later changes to the source sequence do not
                // reach the dictionary.
                dictionary.Add(key, new List<T2>(value));
            }
        }

        /// <summary>
        /// Parse a value into its enumeration value.
        /// </summary>
        /// <typeparam name="T">The enumeration type</typeparam>
        /// <param name="value">The value to be parsed</param>
        /// <returns>Returns the enumeration</returns>
        public static T ToEnum<T>(this string value) where T : struct
        {
            // The struct constraint cannot limit T to enums, so this is checked at run time.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("Type T must be an enum type.", "value");
            }
            // Enum.Parse is case-sensitive here and throws on null or an unknown name. Numeric
            // strings are also accepted.
            return (T)Enum.Parse(typeof(T), value);
        }

        /// <summary>
        /// Parse value into its enumeration value.
        /// </summary>
        /// <typeparam name="T">The enumeration type</typeparam>
        /// <param name="value">The value to be parsed</param>
        /// <returns>Returns the enumeration</returns>
        public static T ToEnum<T>(this object value) where T : struct
        {
            // No conversion is done. The value must already be a boxed T, so a boxed int throws
            // even when its number matches a member.
            if (!(typeof(T).IsEnum && value is T))
            {
                throw new ArgumentException("Type T must be an enum type.", "value");
            }
            return (T)value;
        }

        /// <summary>
        /// Convert an enumerable into a ObservableCollection
        /// </summary>
        /// <typeparam name="T">The type of the enumerable</typeparam>
        /// <param name="collection">The enumerable to add</param>
        /// <returns>The ObservableCollection of T</returns>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> collection)
        {
            return new ObservableCollection<T>(collection);
        }

        /// <summary>
        /// Sets the specified list with another IEnumerable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="items"></param>
        public static void SetRange<T>(this Collection<T> list, IEnumerable<T> items)
        {
           // Overwrites from index 0. The collection is never resized.
           list.SetRange(items, 0);
        }

        /// <summary>
        /// Sets the specified list with another IEnumerable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="items"></param>
        public static void SetRange<T>(this Collection<T> list, IEnumerable<T> items, int startIndex)
        {
            // Materialises the items once so they are not enumerated again on each pass of the
            // loop.
            IList<T> array = items as IList<T> ?? items.ToList();
            // Only existing slots are written, and surplus items are dropped. For example, with a
            // count of 5, startIndex 3 and 4 items, only indices 3 and 4 change.
            for (int i = 0; i < array.Count && i < list.Count - startIndex; ++i)
            {
                list[i + startIndex] = array.ElementAt(i);
            }
        }

        /// <summary>
        /// Checks for IEnumerable being null or no results in the IEnumerable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> list)
        {
            // Any() reads at most the first element, so a lazy sequence is only started, not fully
            // enumerated.
            return list == null || !list.Any();
        }
    }
}
