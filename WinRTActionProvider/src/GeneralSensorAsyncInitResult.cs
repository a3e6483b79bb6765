/*
 * Carries the outcome of an asynchronous sensor initialization: either the paired GeneralSensor
 * and WinRTSensor or a SensorInitializationException, each passed straight to the base
 * constructor.
 */
using System.Collections.Generic;
using PelteRex.CommonResources;
using SensorViewer.Common;
using WinRTActionProvider.Abstract;

namespace WinRTActionProvider
{
	public class GeneralSensorAsyncInitResult : AsyncSensorInitResult<KeyValuePair<GeneralSensor, WinRTSensor>>
	{
        public GeneralSensorAsyncInitResult(KeyValuePair<GeneralSensor, WinRTSensor> sensorInitData) : base(sensorInitData)
		{
		} 
		
		public GeneralSensorAsyncInitResult(SensorInitializationException error)	: base(error)
		{
		}
	}
}
