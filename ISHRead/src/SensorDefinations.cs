/*
 * Enumerations shared across the program. Sensor_Status names the stages of starting and reading a
 * sensor, and SensorID selects which sensor the factories build, with None as the default value.
 */
namespace ISHRead
{
    public enum Sensor_Status
    {
        Not_initialized,
        Initilaized_Success,
        Initialized_Fail,
        Read_Success,
        Read_Fail
    }

    public enum SensorID
    {
        None,
        Accelerometer_Sensor,
        Linear_Accelerometer_Sensor,
        Gravity_Accelerometer_Sensor,
        Gyrometer_Sensor,
        Inclinometer_Sensor,
        Compass_Sensor,
        Physical_Accelerometer_Sensor,
        Uncalib_Gyrometer_Sensor,
        Uncalib_Magnetometer_Sensor,
        Barometer_Sensor,
        Ambient_Light_Sensor,
        Hinge_Sensor,
        Physical_Activity_Sensor,
        Simple_Orientation_Sensor,
        Lift_and_look_Sensor
    }
}
