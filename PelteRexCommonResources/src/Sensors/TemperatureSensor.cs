using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// One register, Temperature, with RegisterLength 2. SensorFactory builds this for
    /// SensorType.Temperature.
    /// </summary>
    public class TemperatureSensor : AbstractSensor
    {
        public TemperatureSensor()
        {
            Name = "Temperature";
            Registers = new List<string> { "Temperature" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 2;
            SensorType = SensorType.Temperature;
        }
    }
}
