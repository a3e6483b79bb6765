/*
 * Holds a list of primitive sensor values and formats them as one comma-separated string;
 * ValuesList returns the same list passed to the constructor.
 */
namespace SensorViewer.Common.SensorValue
{
    using Interfaces;
    using System;
    using System.Collections.Generic;

    public sealed class SensorPrimitiveEnumerableValue : SensorValue<IEnumerable<object>>
    {
        const char SEPARATOR = ',';
        private string convertedString;
        private readonly List<object> _valuesList;


        public SensorPrimitiveEnumerableValue(List<object> valuesList) : base(valuesList)
        {
            _valuesList = valuesList;
        }

        public List<object> ValuesList
        {
            get
            {
                return _valuesList;
            }
        }      

        protected override string ConvertToFriendlyString(IEnumerable<object> value)
        {
            convertedString = string.Empty;
            // Each value is written in current-culture format followed by a comma, then the
            // trailing comma is trimmed, e.g. 1, 2, 3 give "1,2,3"; an empty list gives an empty
            // string.
            foreach (var singleValue in value)
            {
                convertedString += string.Format("{0}{1}", singleValue, SEPARATOR);
            }
            convertedString = convertedString.TrimEnd(SEPARATOR);
            return convertedString;
        }
    }
}
