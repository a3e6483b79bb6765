// Stand-in for Windows7.Sensors.SensorConnectionTypes (not served): how a sensor is attached.
namespace Windows7.Sensors
{
    public enum SensorConnectionTypes
    {
        Integrated = 0,
        Attached = 1,
        External = 2
    }
}
