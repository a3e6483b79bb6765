using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// One register, Humidity, with RegisterLength 2. SensorFactory builds this for
    /// SensorType.Humidity.
    /// </summary>
    public class HumiditySensor : AbstractSensor
    {
        public HumiditySensor()
        {
            Name = "Humidity";
            Registers = new List<string> { "Humidity" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 2;
            SensorType = SensorType.Humidity;
        }
    }
}
