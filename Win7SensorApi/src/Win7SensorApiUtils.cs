using System;
using System.Linq;
using PelteRex.CommonResources;
using Windows7.Sensors;
using SensorState = PelteRex.CommonResources.SensorState;

namespace Win7SensorApi
{
	public static class Win7SensorApiUtils
	{
		#region Internal methods
		/// <summary>
		/// Convert from Native SensorState enum to the internal SensorState enum that is used for Status
		/// </summary>
		/// <param name="sensorState"></param>
		/// <returns>Sensor State</returns>
		internal static SensorState ConvertSensorState(Windows7.Sensors.SensorState sensorState)
		{
			// Every native state maps to the member of the same name; any value outside these six
			// throws rather than being guessed.
			switch (sensorState)
			{
				case Windows7.Sensors.SensorState.SENSOR_STATE_ERROR:
					return SensorState.Error;
				case Windows7.Sensors.SensorState.SENSOR_STATE_NOT_AVAILABLE:
					return SensorState.NotAvailable;
				case Windows7.Sensors.SensorState.SENSOR_STATE_NO_DATA:
					return SensorState.NoData;
				case Windows7.Sensors.SensorState.SENSOR_STATE_INITIALIZING:
					return SensorState.Initializing;
				case Windows7.Sensors.SensorState.SENSOR_STATE_ACTIVE:
					return SensorState.Ready;
                case Windows7.Sensors.SensorState.SENSOR_STATE_INVALID:
			        return SensorState.Error;
                default:
					throw new ArgumentOutOfRangeException("sensorState");
			}
		}

		/// <summary>
		/// Lookup a SensorPropertyKey based on the supplied guid as well as the id
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="id"></param>
		/// <returns>SensorPropertyKey</returns>
		internal static SensorPropertyKey GetSensorPropertyKeyFromGuidAndId(Guid guid, int id)
		{

			// Matches on both the guid and the numeric id, since one guid can hold several
			// property ids; returns null when no stored key matches.
			return SensorValuesStorage.SensorKeys.FirstOrDefault(spk =>
				 spk.PropertyKey.m_guid == guid && spk.PropertyKey.m_pid == id);
		}
		#endregion
		#region Extension methods
		/// <summary>
		/// Never throws on bad input: null or unparsable text returns false and leaves guid as the
		/// empty Guid.
		/// </summary>
		internal static bool TryGetGuidFromString(this string guidLikeString, out Guid guid)
		{
		    // An out parameter must be assigned before any return, including the early null
		    // return.
		    guid = new Guid();
			if (guidLikeString == null)
				return false;
			try
			{
				guid = Guid.Parse(guidLikeString);
			}
			catch (FormatException)
			{
				return false;
			}
			catch (ArgumentNullException)
			{
				return false;
			}

			return true;
		}
		#endregion
	}
}
