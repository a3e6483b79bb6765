using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// One register, UV, with RegisterLength 1. SensorFactory builds this for SensorType.UV.
    /// </summary>
    public class UVSensor : AbstractSensor
    {
        public UVSensor()
        {
            Name = "UV";
            Registers = new List<string> { "UV" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 1;
            SensorType = SensorType.UV;
        }
    }
}
