// Stand-in for Windows7.Sensors.SensorManager (Windows 7 Sensor API, not served): the sensors of
// this machine, an accelerometer, a gyrometer, a compass and a light sensor kept in memory. Each
// LUID begins with its sensor type id (accelerometer 0x73, gyrometer 0x76, compass 0x83, light 0x41).
using System;

namespace Windows7.Sensors
{
    public static class SensorManager
    {
        private static readonly Lazy<Sensor[]> Sensors = new Lazy<Sensor[]>(() => new[]
        {
            new Sensor(SensorTypes.SENSOR_TYPE_ACCELEROMETER_3D, "Accelerometer", "LUID:0073000100010000",
                new[] { SensorValuesStorage.SENSOR_DATA_TYPE_ACCELERATION_X_G, SensorValuesStorage.SENSOR_DATA_TYPE_ACCELERATION_Y_G, SensorValuesStorage.SENSOR_DATA_TYPE_ACCELERATION_Z_G },
                new[] { 0d, 0d, -1d }),
            new Sensor(SensorTypes.SENSOR_TYPE_GYROMETER_3D, "Gyrometer", "LUID:0076000100010000",
                new[] { SensorValuesStorage.SENSOR_DATA_TYPE_ANGULAR_VELOCITY_X, SensorValuesStorage.SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Y, SensorValuesStorage.SENSOR_DATA_TYPE_ANGULAR_VELOCITY_Z },
                new[] { 0d, 0d, 0d }),
            new Sensor(SensorTypes.SENSOR_TYPE_COMPASS_3D, "Compass", "LUID:0083000100010000",
                new[] { SensorValuesStorage.SENSOR_DATA_TYPE_MAGNETIC_FIELD_X, SensorValuesStorage.SENSOR_DATA_TYPE_MAGNETIC_FIELD_Y, SensorValuesStorage.SENSOR_DATA_TYPE_MAGNETIC_FIELD_Z },
                new[] { 200d, 0d, -400d }),
            new Sensor(SensorTypes.SENSOR_TYPE_AMBIENT_LIGHT, "Ambient light", "LUID:0041000100010000",
                new[] { SensorValuesStorage.SENSOR_DATA_TYPE_LIGHT_LEVEL_LUX },
                new[] { 300d })
        });

        public delegate void SensorEnterHandler(Sensor sensor, SensorState state);

        public static event SensorEnterHandler SensorEnter;

        public static Sensor[] GetAllSensors()
        {
            return (Sensor[])Sensors.Value.Clone();
        }
    }
}
