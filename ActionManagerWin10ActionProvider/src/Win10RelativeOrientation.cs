/*
 * Reuses the geomagnetic orientation sensor logic for the relative orientation sensor, changing
 * only how the sensor is obtained and which type is reported.
 */
using System;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;

namespace ActionManager.Win10ActionProvider.Sensors
{
	class Win10RelativeOrientation : Win10GeomagneticOrientation
	{
		private const SensorType SENSOR_TYPE = SensorType.RelativeOrientation;

		public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
		{
			_dataReceived = newSensorDataHandler;
			// GetDefault is synchronous, so it runs inside Task.Run to keep the caller free;
			// precision is requested as the optimization goal.
			_sensor = await Task.Run(() => Windows.Devices.Sensors.OrientationSensor.GetDefault(Windows.Devices.Sensors.SensorReadingType.Relative, Windows.Devices.Sensors.SensorOptimizationGoal.Precision)).ConfigureAwait(false);
			if (_sensor == null)
			{
				throw new WinRTApiException(WinRTFailureReason.CreationFailed, SensorInitFailedError());
			}
		}

		public override SensorType SensorType { get { return SENSOR_TYPE; } }
	}
}
