/*
 * Maps a SensorType to a new instance of the matching AbstractSensor subclass, so each call
 * returns a separate sensor object that callers may change freely. Each listed type has its own
 * case.
 */
namespace PelteRex.CommonResources.Sensors
{
    public class SensorFactory
    {
        public static AbstractSensor Factory(SensorType sensorType)
        {
            switch (sensorType)
            {
                case SensorType.Accelerometer:
                    return new AccelerometerSensor();

                case SensorType.Gyro:
                    return new GyroSensor();

                case SensorType.Magnometer:
                    return new MagnetometerSensor();

                case SensorType.Pressure:
                    return new PressureSensor();

                case SensorType.AmbientLight:
                    return new AlsSensor();

                case SensorType.Proximity:
                    return new ProximitySensor();

                case SensorType.UV:
                    return new UVSensor();

                case SensorType.Humidity:
                    return new HumiditySensor();

                case SensorType.Temperature:
                    return new TemperatureSensor();

                case SensorType.Generic:
                    return new GenericSensor();
            }

            // Any type without a case, including undefined enum values, gives null, so callers
            // must check the result before use.
            return null;
        }
    }
}
