/*
 * Formats a single sensor value of any type as text, recursing into collections.
 */
namespace SensorViewer.Common.SensorValue
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using Interfaces;

    public sealed class SensorPrimitiveValue : SensorValue<object>
    {
        public SensorPrimitiveValue(object value) : base(value) { }

        protected override string ConvertToFriendlyString(object value)
        {
            var formattable = value as IFormattable;
            var enumerable = value as IEnumerable;
            var stringValue = value as string;
            // Order matters: string is tested before IEnumerable because a string is also a
            // sequence of chars.
            if (value == null)
            {
                return "NULL";
            } else if (stringValue != null)
            {
                return stringValue;
            } else if (formattable != null)
            {
                // Invariant culture keeps the output fixed, e.g. 1.5 prints as "1.5" whatever the
                // machine's locale.
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            } else if (enumerable != null)
            {
                // Elements go through this same method, e.g. an int array of 1 and 2 gives "{1,
                // 2}" and a null element gives "NULL".
                return "{" +
                       string.Join(", ", enumerable.Cast<object>().Select(ConvertToFriendlyString)) +
                       "}";
            }
            return value.ToString();
        }
    }
}
