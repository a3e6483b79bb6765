// Stand-in for Windows7.Sensors.SensorValuesStorage (not served): the names of the known property and
// data field keys, sensor types and categories. The ids are this stand-in's own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Windows7.Sensors
{
    public static class SensorValuesStorage
    {
        private static readonly Guid DataFields = new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000003");

        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_TIMESTAMP = DataField("SENSOR_DATA_TYPE_TIMESTAMP", 2, VarEnum.VT_FILETIME);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_ACCELERATION_X_G = DataField("SENSOR_DATA_TYPE_ACCELERATION_X_G", 10, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_ACCELERATION_Y_G = DataField("SENSOR_DATA_TYPE_ACCELERATION_Y_G", 11, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_ACCELERATION_Z_G = DataField("SENSOR_DATA_TYPE_ACCELERATION_Z_G", 12, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_ANGULAR_VELOCITY_X = DataField("SENSOR_DATA_TYPE_ANGULAR_VELOCITY_X_DEGREES_PER_SECOND", 20, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Y = DataField("SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Y_DEGREES_PER_SECOND", 21, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Z = DataField("SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Z_DEGREES_PER_SECOND", 22, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_MAGNETIC_FIELD_X = DataField("SENSOR_DATA_TYPE_MAGNETIC_FIELD_STRENGTH_X_MILLIGAUSS", 30, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_MAGNETIC_FIELD_Y = DataField("SENSOR_DATA_TYPE_MAGNETIC_FIELD_STRENGTH_Y_MILLIGAUSS", 31, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_MAGNETIC_FIELD_Z = DataField("SENSOR_DATA_TYPE_MAGNETIC_FIELD_STRENGTH_Z_MILLIGAUSS", 32, VarEnum.VT_R8);
        public static readonly SensorPropertyKey SENSOR_DATA_TYPE_LIGHT_LEVEL_LUX = DataField("SENSOR_DATA_TYPE_LIGHT_LEVEL_LUX", 40, VarEnum.VT_R4);

        public static readonly SensorGuid SENSOR_TYPE_AGGREGATED_SIMPLE_DEVICE_ORIENTATION = Type("SENSOR_TYPE_AGGREGATED_SIMPLE_DEVICE_ORIENTATION", 0x201);
        public static readonly SensorGuid SENSOR_TYPE_ACTIVITY = Type("SENSOR_TYPE_ACTIVITY", 0x202);
        public static readonly SensorGuid SENSOR_TYPE_PEDOMETER = Type("SENSOR_TYPE_PEDOMETER", 0x203);
        public static readonly SensorGuid SENSOR_TYPE_GRAVITY = Type("SENSOR_TYPE_GRAVITY_VECTOR", 0x204);
        public static readonly SensorGuid SENSOR_TYPE_LINEAR_ACCELEROMETER = Type("SENSOR_TYPE_LINEAR_ACCELEROMETER", 0x205);
        public static readonly SensorGuid SENSOR_TYPE_RELATIVE_ORIENTATION = Type("SENSOR_TYPE_RELATIVE_ORIENTATION", 0x206);
        public static readonly SensorGuid SENSOR_TYPE_GEOMAGNETIC_ORIENTATION = Type("SENSOR_TYPE_GEOMAGNETIC_ORIENTATION", 0x207);

        public static readonly IList<SensorPropertyKey> SensorKeys = new List<SensorPropertyKey>
        {
            SensorPropertyKeys.SensorPropertyState,
            SensorPropertyKeys.SensorPropertyCurrentReportInterval,
            SensorPropertyKeys.SensorPropertyChangeSensitivity,
            new SensorPropertyKey("SENSOR_PROPERTY_TYPE", SensorPropertyKeys.SENSOR_PROPERTY_TYPE, VarEnum.VT_CLSID),
            new SensorPropertyKey("SENSOR_PROPERTY_PERSISTENT_UNIQUE_ID", SensorPropertyKeys.SENSOR_PROPERTY_PERSISTENT_UNIQUE_ID, VarEnum.VT_CLSID),
            new SensorPropertyKey("SENSOR_PROPERTY_SERIAL_NUMBER", SensorPropertyKeys.SENSOR_PROPERTY_SERIAL_NUMBER, VarEnum.VT_LPWSTR),
            new SensorPropertyKey("SENSOR_PROPERTY_FRIENDLY_NAME", SensorPropertyKeys.SENSOR_PROPERTY_FRIENDLY_NAME, VarEnum.VT_LPWSTR),
            new SensorPropertyKey("SENSOR_PROPERTY_DESCRIPTION", SensorPropertyKeys.SENSOR_PROPERTY_DESCRIPTION, VarEnum.VT_LPWSTR),
            new SensorPropertyKey("SENSOR_PROPERTY_CONNECTION_TYPE", SensorPropertyKeys.SENSOR_PROPERTY_CONNECTION_TYPE, VarEnum.VT_UI4),
            new SensorPropertyKey("SENSOR_PROPERTY_MIN_REPORT_INTERVAL", SensorPropertyKeys.SENSOR_PROPERTY_MIN_REPORT_INTERVAL, VarEnum.VT_UI4),
            new SensorPropertyKey("SENSOR_PROPERTY_DEVICE_ID", SensorPropertyKeys.SENSOR_PROPERTY_DEVICE_ID, VarEnum.VT_LPWSTR),
            SENSOR_DATA_TYPE_TIMESTAMP,
            SENSOR_DATA_TYPE_ACCELERATION_X_G, SENSOR_DATA_TYPE_ACCELERATION_Y_G, SENSOR_DATA_TYPE_ACCELERATION_Z_G,
            SENSOR_DATA_TYPE_ANGULAR_VELOCITY_X, SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Y, SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Z,
            SENSOR_DATA_TYPE_MAGNETIC_FIELD_X, SENSOR_DATA_TYPE_MAGNETIC_FIELD_Y, SENSOR_DATA_TYPE_MAGNETIC_FIELD_Z,
            SENSOR_DATA_TYPE_LIGHT_LEVEL_LUX
        };

        public static readonly IList<SensorGuid> SensorTypes = new List<SensorGuid>
        {
            new SensorGuid("SENSOR_TYPE_ACCELEROMETER_3D", global::Windows7.Sensors.SensorTypes.SENSOR_TYPE_ACCELEROMETER_3D),
            new SensorGuid("SENSOR_TYPE_GYROMETER_3D", global::Windows7.Sensors.SensorTypes.SENSOR_TYPE_GYROMETER_3D),
            new SensorGuid("SENSOR_TYPE_COMPASS_3D", global::Windows7.Sensors.SensorTypes.SENSOR_TYPE_COMPASS_3D),
            new SensorGuid("SENSOR_TYPE_AMBIENT_LIGHT", global::Windows7.Sensors.SensorTypes.SENSOR_TYPE_AMBIENT_LIGHT),
            SENSOR_TYPE_AGGREGATED_SIMPLE_DEVICE_ORIENTATION, SENSOR_TYPE_ACTIVITY, SENSOR_TYPE_PEDOMETER, SENSOR_TYPE_GRAVITY,
            SENSOR_TYPE_LINEAR_ACCELEROMETER, SENSOR_TYPE_RELATIVE_ORIENTATION, SENSOR_TYPE_GEOMAGNETIC_ORIENTATION
        };

        public static readonly IList<SensorGuid> SensorCategories = new List<SensorGuid>
        {
            new SensorGuid("SENSOR_CATEGORY_MOTION", new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000301")),
            new SensorGuid("SENSOR_CATEGORY_ORIENTATION", new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000302")),
            new SensorGuid("SENSOR_CATEGORY_LIGHT", new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000303"))
        };

        private static SensorPropertyKey DataField(string name, int pid, VarEnum vartype)
        {
            return new SensorPropertyKey(name, new PropertyKey(DataFields, pid), vartype);
        }

        private static SensorGuid Type(string name, int id)
        {
            return new SensorGuid(name, new Guid("5e8d3f3a-0b61-4c1e-9c55-7a1f0c000" + id.ToString("x3")));
        }
    }
}
