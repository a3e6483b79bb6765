/*
 * Builds custom sensors for IDs that BaseSensorFactory does not cover. Hinge and lift-and-look use
 * their own subclasses. The two uncalibrated sensors are plain CustomSensorBase instances, told
 * apart by the identifier string, label and ID passed in. Each created sensor then receives the
 * caller's timing settings, and any other ID returns null.
 */
using ISHRead.Utill.SensorFactories;

using Windows.Devices.Sensors.Custom;

namespace ISHRead.Utill.SensorFactories
{
    internal class CustomSensorFactory
    {
        public CustomSensorBase GetSensor(SensorID sensorId, int readPeriod, int reportInterval, bool isPolling)
        {
            // Stays null when no case builds a sensor.
            CustomSensorBase sensorBase = null;

            switch (sensorId)
            {
                case SensorID.Hinge_Sensor:
                    sensorBase = new HingeSensor();
                    sensorBase.SetSensorConfigurations(readPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Lift_and_look_Sensor:
                    sensorBase = new LiftLookSensor();
                    sensorBase.SetSensorConfigurations(readPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Uncalib_Gyrometer_Sensor:
                    sensorBase = new CustomSensorBase("00000241-766d-4333-8262-27e82dd158b1", "Uncalib_Gyro", SensorID.Uncalib_Gyrometer_Sensor, 5000);
                    sensorBase.SetSensorConfigurations(readPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Uncalib_Magnetometer_Sensor:
                    sensorBase = new CustomSensorBase("00000242-766d-4333-8262-27e82dd158b1", "Uncalib_Magnetometer", SensorID.Uncalib_Magnetometer_Sensor, 5000);
                    sensorBase.SetSensorConfigurations(readPeriod, reportInterval, isPolling);
                    break;
                // Barometer and ambient light are listed but build nothing here, so they return
                // null; BaseSensorFactory supplies them.
                case SensorID.Barometer_Sensor:
                    break;
                case SensorID.Ambient_Light_Sensor:
                    break;
            }
            return sensorBase;
        }
    }
}
