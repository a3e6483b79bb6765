// Stand-in for Windows7.Sensors.SensorPropertyKeys (not served): the sensor property keys the
// viewer reads and writes. The ids are this stand-in's own.
using System;
using System.Runtime.InteropServices;

namespace Windows7.Sensors
{
    public static class SensorPropertyKeys
    {
        private static readonly Guid Properties = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000001");
        private static readonly Guid Device = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000002");

        public static readonly PropertyKey SENSOR_PROPERTY_TYPE = new PropertyKey(Properties, 2);
        public static readonly PropertyKey SENSOR_PROPERTY_STATE = new PropertyKey(Properties, 3);
        public static readonly PropertyKey SENSOR_PROPERTY_PERSISTENT_UNIQUE_ID = new PropertyKey(Properties, 5);
        public static readonly PropertyKey SENSOR_PROPERTY_SERIAL_NUMBER = new PropertyKey(Properties, 8);
        public static readonly PropertyKey SENSOR_PROPERTY_FRIENDLY_NAME = new PropertyKey(Properties, 9);
        public static readonly PropertyKey SENSOR_PROPERTY_DESCRIPTION = new PropertyKey(Properties, 10);
        public static readonly PropertyKey SENSOR_PROPERTY_CONNECTION_TYPE = new PropertyKey(Properties, 11);
        public static readonly PropertyKey SENSOR_PROPERTY_MIN_REPORT_INTERVAL = new PropertyKey(Properties, 12);
        public static readonly PropertyKey SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL = new PropertyKey(Properties, 13);
        public static readonly PropertyKey SENSOR_PROPERTY_CHANGE_SENSITIVITY = new PropertyKey(Properties, 14);
        public static readonly PropertyKey SENSOR_PROPERTY_DEVICE_ID = new PropertyKey(Properties, 15);
        public static readonly PropertyKey WPD_FUNCTIONAL_OBJECT_CATEGORY = new PropertyKey(Device, 2);

        public static readonly SensorPropertyKey SensorPropertyState = new SensorPropertyKey("SENSOR_PROPERTY_STATE", SENSOR_PROPERTY_STATE, VarEnum.VT_UI4);
        public static readonly SensorPropertyKey SensorPropertyCurrentReportInterval = new SensorPropertyKey("SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL", SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL, VarEnum.VT_UI4);
        public static readonly SensorPropertyKey SensorPropertyChangeSensitivity = new SensorPropertyKey("SENSOR_PROPERTY_CHANGE_SENSITIVITY", SENSOR_PROPERTY_CHANGE_SENSITIVITY, VarEnum.VT_UNKNOWN);
    }
}
