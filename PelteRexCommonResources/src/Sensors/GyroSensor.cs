using System.Collections.Generic;

namespace PelteRex.CommonResources.Sensors
{
    /// <summary>
    /// Three registers, X, Y and Z, with RegisterLength 1, unlike the accelerometer's 2.
    /// </summary>
    public class GyroSensor : AbstractSensor
    {
        public GyroSensor()
        {
            Name = "Gyroscope";
            Registers = new List<string> { "X", "Y", "Z" }; // WARN: do not change the order, sensor manager is depends on this order
            DataType = SensorDataType.Integer;
            RegisterLength = 1;
            SensorType = SensorType.Gyro;
        }
    }
}
