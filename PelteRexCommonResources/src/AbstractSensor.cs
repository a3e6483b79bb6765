/*
 * Base type for sensor descriptions: name, register list, data type, register length and sensor
 * type, which only derived classes can set.
 */
using System.Collections.Generic;

namespace PelteRex.CommonResources
{
    public abstract class AbstractSensor
    {
        public string Name { get; protected set; }

        public List<string> Registers { get; protected set; }

        public SensorDataType DataType { get; protected set; }

        public int RegisterLength { get; protected set; }

        public SensorType SensorType { get; protected set; }
    }
}
