/*
 * Turns the inherited accelerometer wrapper into a linear-acceleration sensor. It opens the
 * accelerometer with the Linear reading type and reports itself as LinearAccelerationVector. All
 * other behavior comes from Win10Accelerometer.
 */
using Windows.Graphics.Display;
using PelteRex.CommonResources;
using SensorViewer.Common.Utils;
using Windows.Foundation;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using WinRTActionProvider.Sensors;
using System;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors;

namespace ActionManager.Win10ActionProvider.Sensors
{
    class Win10LinearAccelerometer : Win10Accelerometer
    {
        private const SensorType SENSOR_TYPE = SensorType.LinearAccelerationVector;
        #region implementation of INewSensor

        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            // Asks for the Linear reading of the default accelerometer, off the calling thread. A
            // null result means no such reading exists, and that is raised as an initialization
            // failure.
            _sensor = await Task.Run(() => Accelerometer.GetDefault(AccelerometerReadingType.Linear)).ConfigureAwait(false);
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorInitializationFailed, SensorInitFailedError());
            }
        }

        #endregion

        #region implementation of IAccelerometer

        /// <summary>
        /// Replaces the inherited sensor type, so records and properties are labeled as linear
        /// acceleration.
        /// </summary>
        public override SensorType SensorType
        {
            get { return SENSOR_TYPE; }
        }
        #endregion
    }
}
