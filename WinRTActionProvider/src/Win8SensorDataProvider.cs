/*
 * Lists the seven sensor wrappers the provider supports and hands each one, with the same
 * new-sensor callback, to the inherited InitializeSensor.
 */
using System;
using WinRTActionProvider.Abstract;
using WinRTActionProvider.Sensors;

namespace WinRTActionProvider
{
    public class Win8SensorDataProvider : WinRTSensorDataProvider
    {
        protected override System.Threading.Tasks.Task[] InitializeListOfSupportedSensors(Action<GeneralSensorAsyncInitResult> newSensorEvent)
        {
            // Each InitializeSensor call is made while the array is built, so all seven calls
            // happen before the caller receives the tasks.
            return new System.Threading.Tasks.Task[]
            {
                InitializeSensor(new WinRTAccelerometer(), newSensorEvent),
                InitializeSensor(new WinRTCompass(), newSensorEvent),
                InitializeSensor(new WinRTGyrometer(), newSensorEvent),
                InitializeSensor(new WinRTInclinometer(), newSensorEvent),
                InitializeSensor(new WinRTLightSensor(), newSensorEvent),
                InitializeSensor(new WinRTOrientationSensor(), newSensorEvent),
                InitializeSensor(new WinRTSimpleOrientationSensor(), newSensorEvent),
            };
        }
    }
}
