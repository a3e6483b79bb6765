using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// One register, Proximity, with RegisterLength 1. SensorFactory builds this for
    /// SensorType.Proximity.
    /// </summary>
    public class ProximitySensor : AbstractSensor
    {
        public ProximitySensor()
        {
            Name = "Proximity";
            Registers = new List<string> { "Proximity" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 1;
            SensorType = SensorType.Proximity;
        }
    }
}
