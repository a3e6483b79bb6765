using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// Three registers, X, Y and Z, each with RegisterLength 2. SensorFactory builds this for
    /// SensorType.Accelerometer.
    /// </summary>
    public class AccelerometerSensor : AbstractSensor
    {
        public AccelerometerSensor()
        {
            Name = "Accelerometer";
            Registers = new List<string> { "X", "Y", "Z" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 2;
            SensorType = SensorType.Accelerometer;
        }
    }
}
