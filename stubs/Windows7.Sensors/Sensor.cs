// Stand-in for Windows7.Sensors.Sensor (Windows 7 Sensor API, not served): an in-memory sensor with
// properties that can be read and written, and readings that change over time (a slow wave per
// data field), read on demand or pushed every report interval once events are enabled, when a field
// has moved by more than its change sensitivity (a value per data field, 0 at first) since the last.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Windows7.Sensors.Internal;
using Windows7.Sensors.PortableDevices;

namespace Windows7.Sensors
{
    public class Sensor : IDisposable
    {
        private const uint MIN_REPORT_INTERVAL = 10;
        private static readonly DateTime Start = DateTime.UtcNow;

        private readonly SensorEventSource _iSensor = new SensorEventSource();
        private readonly Dictionary<PropertyKey, object> _properties = new Dictionary<PropertyKey, object>();
        private readonly SensorPropertyKey[] _dataFields;
        private readonly double[] _offsets;
        private SensorDataReport _lastReport;

        public Sensor(Guid typeId, string friendlyName, string serialNumber, SensorPropertyKey[] dataFields, double[] offsets)
        {
            TypeID = typeId;
            _dataFields = dataFields;
            _offsets = offsets;
            // Persistent: the same sensor has the same id in every run.
            var uniqueId = new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(serialNumber)));
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_TYPE] = typeId.ToString("B");
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_STATE] = (uint)SensorState.SENSOR_STATE_ACTIVE;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_PERSISTENT_UNIQUE_ID] = uniqueId;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_SERIAL_NUMBER] = serialNumber;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_FRIENDLY_NAME] = friendlyName;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_DESCRIPTION] = friendlyName;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_CONNECTION_TYPE] = (uint)SensorConnectionTypes.Integrated;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_MIN_REPORT_INTERVAL] = MIN_REPORT_INTERVAL;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL] = 100u;
            _properties[SensorPropertyKeys.SENSOR_PROPERTY_DEVICE_ID] = "SENSOR\\" + uniqueId.ToString("N");
            var sensitivity = new PortableDeviceValues();
            foreach (var field in dataFields)
            {
                var key = field.PropertyKey;
                var value = default(PROPVARIANT);
                value.SetValue(0d);
                sensitivity.SetValue(ref key, ref value);
            }

            _properties[SensorPropertyKeys.SENSOR_PROPERTY_CHANGE_SENSITIVITY] = sensitivity;
        }

        public event SensorDataUpdatedHandler DataUpdated;
        public event SensorEventHandler EventReceived;
        public event SensorStateChangedHandler StateChanged;
        public event SensorLeaveHandler SensorLeave;

        public Guid TypeID { get; private set; }

        public string FriendlyName
        {
            get { return (string)_properties[SensorPropertyKeys.SENSOR_PROPERTY_FRIENDLY_NAME]; }
        }

        public SensorState State
        {
            get { return (SensorState)(uint)_properties[SensorPropertyKeys.SENSOR_PROPERTY_STATE]; }
        }

        public uint MinReportInterval
        {
            get { return (uint)_properties[SensorPropertyKeys.SENSOR_PROPERTY_MIN_REPORT_INTERVAL]; }
        }

        public uint ReportInterval
        {
            get { return (uint)_properties[SensorPropertyKeys.SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL]; }
            set { _properties[SensorPropertyKeys.SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL] = Math.Max(value, MIN_REPORT_INTERVAL); }
        }

        /// <summary>
        /// The events this sensor can raise, filled by InitializeGuidMap.
        /// </summary>
        public IList<SensorGuid> Guids { get; private set; }

        public void InitializeGuidMap(Sensor sensor)
        {
            sensor.Guids = new List<SensorGuid>
            {
                new SensorGuid("SENSOR_EVENT_UNKNOWN", Guid.Empty),
                new SensorGuid("SENSOR_EVENT_DATA_UPDATED", SensorEventDataUpdated),
                new SensorGuid("SENSOR_EVENT_STATE_CHANGED", SensorEventStateChanged)
            };
        }

        public static readonly Guid SensorEventDataUpdated = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000401");
        public static readonly Guid SensorEventStateChanged = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000402");

        public IEnumerable<SensorPropertyKey> PropertyKeys
        {
            get { return SensorValuesStorage.SensorKeys.Where(k => _properties.ContainsKey(k.PropertyKey)).ToList(); }
        }

        public object GetProperty(PropertyKey key)
        {
            object value;
            return _properties.TryGetValue(key, out value) ? Exposed(value) : null;
        }

        public void GetPropertyAsPropVariant(PropertyKey key, out PROPVARIANT value)
        {
            value = default(PROPVARIANT);
            var property = GetProperty(key);
            if (property is uint)
            {
                value.SetValue((uint)property);
            }
            else if (property is string)
            {
                value.SetValue((string)property);
            }
            else if (property is Guid)
            {
                value.SetType(VarEnum.VT_CLSID);
            }
        }

        public IDictionary<PropertyKey, object> GetAllPropertiesAsIDictionary()
        {
            return _properties.ToDictionary(p => p.Key, p => Exposed(p.Value));
        }

        public void SetPropertiesAsIDictionary(DataFieldInfo[] values)
        {
            foreach (var value in values)
            {
                _properties[value.Key] = PortableDeviceValues.FromComObject(value.Value);
            }
        }

        public PropertyKey[] GetSupportedDataFields()
        {
            return _dataFields.Select(f => f.PropertyKey).ToArray();
        }

        public SensorDataReport GetDataReport()
        {
            var now = DateTime.UtcNow;
            var seconds = (now - Start).TotalSeconds;
            var values = new Dictionary<PropertyKey, object>();
            for (var i = 0; i < _dataFields.Length; i++)
            {
                var value = _offsets[i] + Math.Sin(seconds + i);
                values[_dataFields[i].PropertyKey] = _dataFields[i].Vartype == VarEnum.VT_R4 ? (object)(float)value : value;
            }

            return new SensorDataReport(now, values);
        }

        internal void OnDataUpdated()
        {
            var handler = DataUpdated;
            if (handler == null)
            {
                return;
            }
            var report = GetDataReport();
            var values = report.GetDataFieldsAsIDictionary();
            var last = _lastReport == null ? null : _lastReport.GetDataFieldsAsIDictionary();
            var sensitivity = _properties[SensorPropertyKeys.SENSOR_PROPERTY_CHANGE_SENSITIVITY] as PortableDeviceValues;
            if (last == null || sensitivity == null || _dataFields.Any(f =>
                Math.Abs(Convert.ToDouble(values[f.PropertyKey]) - Convert.ToDouble(last[f.PropertyKey])) > sensitivity.ValueOf(f.PropertyKey)))
            {
                _lastReport = report;
                handler(this, report);
            }
        }

        /// <summary>A value as the Sensor API hands it out: a value collection as a COM object of its own.</summary>
        private static object Exposed(object value)
        {
            var collection = value as PortableDeviceValues;
            return collection != null ? collection.AsComObject() : value;
        }

        public void Dispose()
        {
            _iSensor.SetEventSink(null);
            var handler = SensorLeave;
            if (handler != null)
            {
                handler(this, (Guid)_properties[SensorPropertyKeys.SENSOR_PROPERTY_PERSISTENT_UNIQUE_ID]);
            }
        }
    }
}
