/*
 * Formats a dictionary of sensor fields and their values as one "DisplayName=FriendlyString" line
 * per entry, separated by newlines with none after the last; e.g. fields A and B holding 1 and 2
 * give "A=1" then "B=2".
 */
namespace SensorViewer.Common.SensorValue
{
    using System.Collections.Generic;
    using System.Linq;
    using Interfaces;

    public class SensorComplexValuesCollection : SensorValue<IDictionary<ISensorDataField, ISensorValue<object>>>
    {
        public SensorComplexValuesCollection(Dictionary<ISensorDataField, ISensorValue<object>> value) : base(value) { }

        protected override string ConvertToFriendlyString(IDictionary<ISensorDataField, ISensorValue<object>> value)
        {
            var formattedString = string.Empty;
            // An empty dictionary yields an empty string; entries appear in the dictionary's
            // enumeration order.
            for (var i = 0; i < value.Count; i++)
            {
                var item = value.ElementAt(i);
                formattedString += string.Format("{0}={1}{2}",
                    item.Key.DisplayName, item.Value.FriendlyString,
                    (i == value.Count - 1) ? string.Empty : System.Environment.NewLine);
            }
            return formattedString;
        }
    }
}
