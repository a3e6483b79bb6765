// Stand-in for the Windows7.Sensors event signatures (not served).
using System;

namespace Windows7.Sensors
{
    public delegate void SensorDataUpdatedHandler(Sensor sensor, SensorDataReport dataReport);

    public delegate void SensorEventHandler(Sensor sensor, Guid eventId, SensorDataReport dataReport);

    public delegate void SensorStateChangedHandler(Sensor sensor, SensorState state);

    public delegate void SensorLeaveHandler(Sensor sensor, Guid sensorId);
}
