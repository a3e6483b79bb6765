using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// Three registers, X, Y and Z, with RegisterLength 2. SensorFactory builds this for
    /// SensorType.Magnometer.
    /// </summary>
    public class MagnetometerSensor : AbstractSensor
    {
        public MagnetometerSensor()
        {
            Name = "Magnetometer";
            Registers = new List<string> { "X", "Y", "Z" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 2;
            SensorType = SensorType.Magnometer;
        }
    }
}
