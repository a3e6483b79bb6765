// Stand-in for Windows7.Sensors.SensorTypes (not served): the sensor type GUIDs. The values are this
// stand-in's own.
using System;

namespace Windows7.Sensors
{
    public static class SensorTypes
    {
        public static readonly Guid SENSOR_TYPE_ACCELEROMETER_3D = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000101");
        public static readonly Guid SENSOR_TYPE_GYROMETER_3D = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000102");
        public static readonly Guid SENSOR_TYPE_COMPASS_3D = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000103");
        public static readonly Guid SENSOR_TYPE_COMPASS_2D = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000104");
        public static readonly Guid SENSOR_TYPE_INCLINOMETER_3D = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000105");
        public static readonly Guid SENSOR_TYPE_DEVICE_ORIENTATION = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000106");
        public static readonly Guid SENSOR_TYPE_AMBIENT_LIGHT = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000107");
        public static readonly Guid SENSOR_TYPE_HUMAN_PRESENCE = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000108");
        public static readonly Guid SENSOR_TYPE_ENVIRONMENTAL_TEMPERATURE = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000109");
        public static readonly Guid SENSOR_TYPE_ENVIRONMENTAL_HUMIDITY = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c00010a");
        public static readonly Guid SENSOR_TYPE_ENVIRONMENTAL_ATMOSPHERIC_PRESSURE = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c00010b");
        public static readonly Guid SENSOR_TYPE_CUSTOM = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c00010c");
    }
}
