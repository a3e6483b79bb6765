/*
 * Concrete sensor with fixed defaults set in its constructor: one "Data" register, integer data
 * and a register length of 2. Its address comes from the attached SensorInfo.
 */
using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    public class GenericSensor : AbstractSensor
    {
        public GenericSensor()
        {
            Name = "Generic";
            Registers = new List<string> { "Data" };
            DataType = SensorDataType.Integer;
            RegisterLength = 2;
            SensorType = SensorType.Generic;
        }

        public string Address
        {
            get
            {
                if (SensorInfo != null)
                {
                    return SensorInfo.Address;
                }
                // Empty string when no SensorInfo has been assigned.
                return string.Empty;
            }
        }

        public SensorInfo SensorInfo { get; set; }
    }
}
