// Stand-in for Windows7.Sensors.SensorState (not served): a sensor's state as the sensor API reports it.
namespace Windows7.Sensors
{
    public enum SensorState
    {
        SENSOR_STATE_ACTIVE = 0,
        SENSOR_STATE_INITIALIZING = 1,
        SENSOR_STATE_NO_DATA = 2,
        SENSOR_STATE_NOT_AVAILABLE = 3,
        SENSOR_STATE_ERROR = 5,
        SENSOR_STATE_INVALID = 6
    }
}
