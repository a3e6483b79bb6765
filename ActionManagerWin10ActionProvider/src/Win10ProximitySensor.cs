/*
 * Wraps a Windows Runtime ProximitySensor supplied by the caller. It exposes the device id and
 * distance range as properties, returns readings on demand through Poll, and pushes them to a
 * stored callback while ReadingChanged is subscribed. Each reading becomes a SensorRecord with the
 * distance as its one numeric value and the detected flag as its one string, tagged with the
 * shared metadata. The two-argument InitDefault must run before Poll or StartEvent. Clear only
 * drops the callback, so later events are ignored until StopEvent unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using WinRTActionProvider.Sensors;
using Windows.Devices.Sensors;

namespace ActionManager.Win10ActionProvider.Sensors
{
	/// <summary>
	/// Proximity adapter that must be handed an existing ProximitySensor. Both base initialisers
	/// throw, so only the overload below sets it up.
	/// </summary>
	public class Win10ProximitySensor : WinRTSensor
	{
		private const SensorType SENSOR_TYPE = SensorType.ProximitySensor;

		/// <summary>
		/// Stays null until the two-argument InitDefault runs. GetAllProperties, StartEvent and
		/// StopEvent check it, but Poll, GetProperty and SetProperty do not.
		/// </summary>
		private ProximitySensor _sensor;
		private readonly Metadata _metadata;
		private NewSensorDataReceived _dataReceived;

		public Win10ProximitySensor()
		{
			// DataFieldUnits follows the field order: distance in mm, then the detected flag.
			_metadata = new Metadata(SensorType.ProximitySensor.ToString(), new[] { "DistanceInMillimeters", "IsDetected" }) { DataFieldUnits = new[] { "mm", "binary" } };
		}

		/// <summary>
		/// Callers that go through the base initialisers get NotSupportedException, and the message
		/// names the overload they should use instead.
		/// </summary>
		public override Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
		{
			throw new NotSupportedException(@"Use InitDefault(ProximitySensor)");
		}

		public override bool InitDefault(uint timeout, Windows.Devices.Enumeration.DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
		{
			throw new NotSupportedException(@"Use InitDefault(ProximitySensor, NewSensorDataReceived)");
		}

		/// <summary>
		/// No null check here. A null sensor makes the property and event methods fail or return
		/// false, and makes Poll throw NullReferenceException.
		/// </summary>
		public void InitDefault(ProximitySensor proximitySensor, NewSensorDataReceived newSensorDataHandler)
		{
			_sensor = proximitySensor;
			_dataReceived = newSensorDataHandler;
		}

		public override SensorType SensorType
		{
			get { return SENSOR_TYPE; }
		}

		public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
		{
			if (_sensor == null)
				throw new NotSupportedException();

			// Min and max distance are nullable. A missing bound is shown as the text "Unknown",
			// and a present one is formatted in invariant culture.
			var sensorProperties = new List<PropertyViewModel>
			{
				GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceId, () => _sensor.DeviceId),
				GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimalDistance, () => _sensor.MinDistanceInMillimeters == null ? "Unknown" : _sensor.MinDistanceInMillimeters.Value.ToString(CultureInfo.InvariantCulture)),
				GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MaximalDistance, () => _sensor.MaxDistanceInMillimeters == null ? "Unknown" : _sensor.MaxDistanceInMillimeters.Value.ToString(CultureInfo.InvariantCulture)),
			};

			if (SensorReadOnlyProperties != null)
				sensorProperties.AddRange(SensorReadOnlyProperties);

			return sensorProperties;
		}

		/// <summary>
		/// This sensor has no read-write properties, so every name is reported as nonexistent.
		/// </summary>
		public override object GetProperty(ReadWriteSensorProperty property)
		{
			throw new WinRTApiException(WinRTFailureReason.WrongPropertyName, PropertyNotExistsErrorMessage(property.ToString()));
		}

		public override void SetProperty(ReadWriteSensorProperty property, object value)
		{
			throw new WinRTApiException(WinRTFailureReason.WrongPropertyName, PropertyNotExistsErrorMessage(property.ToString()));
		}

		protected override SensorRecord Poll(uint timeout)
		{
			// The latest reading is read once and synchronously, so the timeout argument plays no
			// part. A null reading is reported as ReadingIsNull instead of being turned into a
			// record.
			var reading = _sensor.GetCurrentReading();
			if (reading == null)
				throw new WinRTApiException(WinRTFailureReason.ReadingIsNull, GetReadingNullError());

			return GetSensorRecord(reading);
		}

		public override bool StartEvent()
		{
			if (_sensor == null)
				return false;

			// Each call adds one more subscription, and StopEvent removes one.
			_sensor.ReadingChanged += ReadingChanged;
			return true;
		}

		public override bool StopEvent()
		{
			if (_sensor == null)
				return false;

			_sensor.ReadingChanged -= ReadingChanged;
			return true;
		}

		protected override void Clear()
		{
			_dataReceived = null;
		}

		#region Helpers

		private void ReadingChanged(ProximitySensor sender, ProximitySensorReadingChangedEventArgs e)
		{
			// Readings that arrive after Clear are dropped, even though the subscription is still
			// in place.
			if (_dataReceived == null) return;
			var record = GetSensorRecord(e.Reading);
			_dataReceived(record, null, SensorEventType.ReadingChanged);
		}

		private SensorRecord GetSensorRecord(ProximitySensorReading reading)
		{
			// A missing distance is stored as 0, so null gives Data {0.0} and 42 mm gives {42.0}.
			// IsDetected is kept as the text "True" or "False". TimeStamp comes from the sensor,
			// while SystemTimeStamp is the local time at which this record is built.
			var sensorRecord = new SensorRecord
			{
				Data = new[] { (double)(reading.DistanceInMillimeters == null ? 0 : reading.DistanceInMillimeters) },
				DataString = new[] { reading.IsDetected.ToString() },
				Metadata = new[] { _metadata },
				Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId) { Description = SensorType.ProximitySensor.ToString() },
				TimeStamp = reading.Timestamp.LocalDateTime,
				SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
			};

			return sensorRecord;
		}

		#endregion
	}
}
