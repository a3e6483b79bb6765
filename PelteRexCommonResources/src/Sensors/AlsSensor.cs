using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// One register, Level, with RegisterLength 2. SensorFactory builds this for
    /// SensorType.AmbientLight.
    /// </summary>
    public class AlsSensor : AbstractSensor
    {
        public AlsSensor()
        {
            Name = "ALS";
            Registers = new List<string> { "Level" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 2;
            SensorType = SensorType.AmbientLight;
        }
    }
}
