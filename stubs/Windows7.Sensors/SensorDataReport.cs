// Stand-in for Windows7.Sensors.SensorDataReport (not served): one reading, its time and its data
// field values.
using System;
using System.Collections.Generic;

namespace Windows7.Sensors
{
    public class SensorDataReport
    {
        private readonly IDictionary<PropertyKey, object> _values;

        public SensorDataReport(DateTime timestamp, IDictionary<PropertyKey, object> values)
        {
            Timestamp = timestamp;
            _values = values;
        }

        public DateTime Timestamp { get; private set; }

        public IDictionary<PropertyKey, object> GetDataFieldsAsIDictionary()
        {
            return new Dictionary<PropertyKey, object>(_values);
        }
    }
}
