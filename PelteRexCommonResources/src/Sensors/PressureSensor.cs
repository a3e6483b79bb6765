using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// One register, Pressure, with RegisterLength 2. SensorFactory builds this for
    /// SensorType.Pressure.
    /// </summary>
    public class PressureSensor : AbstractSensor
    {
        public PressureSensor()
        {
            Name = "Pressure";
            Registers = new List<string> { "Pressure" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 2;
            SensorType = SensorType.Pressure;
        }
    }
}
