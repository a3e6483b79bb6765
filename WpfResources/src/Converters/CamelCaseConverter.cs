/*
 * A binding converter that splits camel-case text into words by inserting spaces, and removes
 * every space when converting back. A sequence that is not a string is converted element by
 * element, recursively, and returned as a lazy sequence.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;

namespace WpfResources.Converters
{
    public class CamelCaseConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // A string is itself an IEnumerable of chars, so it is excluded before the sequence
            // check.
            var values = value is string ? null : value as IEnumerable;
            if (values != null)
            {
                return values.Cast<object>().Select(o => Convert(o, targetType, parameter, culture));
            }

            if (targetType != typeof(string))
            {
                throw new NotSupportedException("Can't do CamelCase convertion for non-string and non IEnumerable");
            }
            var sourceString = value.ToString();

            // Inserts a space before an uppercase letter that starts a capitalised word or follows
            // a lowercase letter, never at the start. For example, "XMLFileName" becomes "XML File
            // Name".
            return Regex.Replace(sourceString, "(?<!^)([A-Z][a-z]|(?<=[a-z])[A-Z])", m => " " + m.Value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            var values = value is string ? null : value as IEnumerable;
            if (values != null)
            {
                return values.Cast<object>().Select(o => ConvertBack(o, targetType, parameter, culture));
            }

            if (targetType != typeof(string))
            {
                throw new NotSupportedException("Can't do CamelCase convertion for non-string and non IEnumerable");
            }
            var sourceString = value.ToString();

            // Removes every space, so "XML File Name" becomes "XMLFileName" again.
            return sourceString.Replace(" ", string.Empty);
        }
    }
}
