/*
 * Windows 7 specific sensor initialization result that carries sensor init data, an initialization
 * error, or both, and hands each straight to the generic base.
 */
using SensorViewer.Common;

namespace Win7SensorApi
{
	public class Win7AsyncSensorInitResult : AsyncSensorInitResult<SensorInitData>
	{
		public Win7AsyncSensorInitResult(SensorInitData sensorInitData)
			: base(sensorInitData)
		{
		}

		public Win7AsyncSensorInitResult(SensorInitializationException error)
			: base(error)
		{
		}

		public Win7AsyncSensorInitResult(SensorInitData sensorInitData, SensorInitializationException error)
			: base(sensorInitData, error)
		{
		}
	}
}
