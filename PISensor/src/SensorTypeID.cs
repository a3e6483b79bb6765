/*
 * Sensor type codes that TBReadSensorData's Windows7 path matches against the hex value of the
 * first four characters of each configured sensor's LUID.
 */
namespace PISensor
{
    internal enum SensorTypeID
    {
        None = 0,
        Accelerometer_Sensor = 115,
        Gyrometer_Sensor = 118,
        Inclinometer_Sensor = 134,
        Compass_Sensor = 131,
        /// <summary>
        /// Same value as Accelerometer_Sensor, so either name selects the same configured sensors.
        /// </summary>
        Physical_Accelerometer_Sensor = 115,
        Uncalib_Gyrometer_Sensor = 577,
        Uncalib_Magnetometer_Sensor = 578,
        Barometer_Sensor = 49,
        Ambient_Light_Sensor = 65,
        Hinge_Sensor = 523,
        Physical_Activity_Sensor = 177,
        Simple_Orientation_Sensor = 143,
        Lift_and_look_Sensor = 536
    }
}
