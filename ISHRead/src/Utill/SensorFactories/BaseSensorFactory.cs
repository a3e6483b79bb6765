/*
 * Maps a SensorID to a newly created built-in sensor object and applies the caller's timing
 * settings to it. Each supported case constructs a SensorBase subclass and then passes
 * readingPeriod, reportInterval and isPolling unchanged to SetSensorConfigurations. The three
 * accelerometer IDs share one class and differ only in the AccelerometerReadingType and the label
 * given to the constructor. IDs with no case here, such as Hinge_Sensor or None, return null, so
 * callers must check the result; hinge, lift-and-look and uncalibrated sensors are built by
 * CustomSensorFactory.
 */
using ISHRead.Utill.SensorFactories;

using Windows.Devices.Sensors;

namespace ISHRead.Utill.SensorFactories
{
    public class BaseSensorFactory
    {

        public SensorBase GetSensor(SensorID sensorID, int readingPeriod, int reportInterval, bool isPolling)
        {
            // Stays null unless one of the cases below matches.
            SensorBase sensorBase = null;

            switch (sensorID)
            {
                case SensorID.Accelerometer_Sensor:
                    sensorBase = new AccelerometerSensor(AccelerometerReadingType.Standard, "Standard_Accelerometer");
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Linear_Accelerometer_Sensor:
                    sensorBase = new AccelerometerSensor(AccelerometerReadingType.Linear, "Linear_Accelerometer");
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Gravity_Accelerometer_Sensor:
                    sensorBase = new AccelerometerSensor(AccelerometerReadingType.Gravity, "Gravity_Accelerometer");
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                // Ambient light and barometer have cases here, while CustomSensorFactory returns
                // null for both, so these two sensors come only from this factory.
                case SensorID.Ambient_Light_Sensor:
                    sensorBase = new LightSensorISH();
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Barometer_Sensor:
                    sensorBase = new BarometerSensor();
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Compass_Sensor:
                    sensorBase = new CompassSensor();
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Gyrometer_Sensor:
                    sensorBase = new GyrometerSensor();
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Inclinometer_Sensor:
                    sensorBase = new InclinometerSensor();
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Simple_Orientation_Sensor:
                    sensorBase = new SimpleOrientationSensorISH();
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;
                case SensorID.Physical_Activity_Sensor:
                    sensorBase = new ActivitySensorISH();
                    sensorBase.SetSensorConfigurations(readingPeriod, reportInterval, isPolling);
                    break;

            }
            // Physical_Accelerometer_Sensor has a case in neither factory, so it also returns
            // null.
            return sensorBase;
        }
    }
}
