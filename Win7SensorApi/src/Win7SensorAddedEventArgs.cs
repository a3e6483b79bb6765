/*
 * Event data for a newly added sensor, holding the sensor with its property values and an optional
 * state. The sensor cannot change after construction, but the property list and state can be
 * replaced.
 */
using System.Collections.Generic;
using PelteRex.CommonResources;
using SensorViewer.Common.Interfaces;

namespace Win7SensorApi
{
	public class Win7SensorAddedEventArgs
	{
		public Win7SensorAddedEventArgs(GeneralSensor generalSensor, IDictionary<ISensorDataField, ISensorValue<object>> propertyList, SensorState? sensorState)
		{
			GeneralSensor = generalSensor;
            PropertyList = propertyList;
			SensorState = sensorState;
		}

		public GeneralSensor GeneralSensor { get; private set; }

		public IDictionary<ISensorDataField, ISensorValue<object>> PropertyList { get; set; }

		public SensorState? SensorState { get; set; }

	}
}
