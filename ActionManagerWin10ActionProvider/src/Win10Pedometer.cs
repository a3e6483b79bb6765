/*
 * Wraps the Windows pedometer as a generic sensor that can be created, configured and read. An
 * InitDefault overload must run first, since it stores the sensor and data handler that the other
 * members use. Poll bundles the current reading of every step kind into one aggregate record,
 * while StartEvent hooks ReadingChanged to push each change to the handler. Both paths build their
 * records through GetSensorRecord.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;

namespace ActionManager.Win10ActionProvider.Sensors
{
	public class Win10Pedometer : WinRTSensor
	{
		private const SensorType SENSOR_TYPE = SensorType.Pedometer;

		/// <summary>
		/// Names are positional: the first two label the two Data values (steps, duration), and
		/// StepKind labels the single DataString entry built in GetSensorRecord.
		/// </summary>
		private readonly Metadata _metadata = new Metadata(SensorType.Pedometer.ToString(),
			new[] { "CumulativeSteps", "CumulativeStepsDuration", "StepKind" });

		private Windows.Devices.Sensors.Pedometer _sensor;
		private NewSensorDataReceived _dataReceived;

		public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
		{
			_dataReceived = newSensorDataHandler;
			// ConfigureAwait(false) lets the rest run off the caller's context; a null result is
			// turned into CreationFailed below.
			_sensor = await GetSensorWithTimeout(Windows.Devices.Sensors.Pedometer.GetDefaultAsync(), timeout).ConfigureAwait(false);
			if (_sensor == null)
			{
				throw new WinRTApiException(WinRTFailureReason.CreationFailed, SensorInitFailedError());
			}
		}

		/// <summary>
		/// Blocking variant for one device: it waits on Result, so any failure while fetching,
		/// including a wrapped task exception, becomes CreationFailed, and it returns true only
		/// once a sensor exists. SupportMultipleInstance stays set even when creation fails.
		/// </summary>
		public override bool InitDefault(uint timeout, Windows.Devices.Enumeration.DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
		{
			_dataReceived = newSensorDataHandler;
			SupportMultipleInstance = true;
			try
			{
				_sensor = GetSensorWithTimeout(Windows.Devices.Sensors.Pedometer.FromIdAsync(sensorDevice.Id), timeout).Result;
			}
			catch (Exception)
			{
				throw new WinRTApiException(WinRTFailureReason.CreationFailed, SensorInitFailedError());
			}

			if (_sensor == null)
			{
				throw new WinRTApiException(WinRTFailureReason.CreationFailed, SensorInitFailedError());
			}

			return true;
		}

		public override SensorType SensorType
		{
			get { return SENSOR_TYPE; }
		}

		public override bool IsPollingEnable { get { return true; } }

		public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
		{
			if (_sensor == null)
				throw new NotSupportedException();

			var properties = new List<PropertyViewModel>
			{
				GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceId, () => _sensor.DeviceId),
				GetSafelyReadOnlyProperty(ReadOnlySensorProperty.PowerConsumptionInMilliwatts, () => _sensor.PowerInMilliwatts.ToString(System.Globalization.CultureInfo.InvariantCulture)),
				GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimalReportInterval, () => _sensor.MinimumReportInterval.ToString(System.Globalization.CultureInfo.InvariantCulture)),
				GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReportInterval, () => _sensor.ReportInterval, api, generalSensor)
			};

			// Read-only properties from the base class follow the four pedometer ones; a null list
			// adds nothing.
			if (SensorReadOnlyProperties != null)
				properties.AddRange(SensorReadOnlyProperties);

			return properties;
		}

		public override object GetProperty(ReadWriteSensorProperty property)
		{
			if (_sensor == null)
				throw new NotSupportedException();

			switch (property)
			{
				case ReadWriteSensorProperty.ReportInterval:
					return _sensor.ReportInterval;
			}

			throw new WinRTApiException(WinRTFailureReason.WrongPropertyName, PropertyNotExistsErrorMessage(property.ToString()));
		}

		public override void SetProperty(ReadWriteSensorProperty property, object value)
		{
			if (_sensor == null)
				throw new NotSupportedException();

			try
			{
				switch (property)
				{
					case ReadWriteSensorProperty.ReportInterval:
						// This is an unboxing cast, so only a boxed uint passes; a boxed int
						// throws and is reported as an invalid value.
						var interval = (uint)value;
						// Intervals below the sensor minimum are refused: with a minimum of 16 and
						// a value of 10, the bare exception is wrapped below as GenericException.
						if (interval < _sensor.MinimumReportInterval)
						{
							throw new Exception();
						}
						_sensor.ReportInterval = interval;
						break;
					default:
						throw new WinRTApiException(WinRTFailureReason.GenericException, InvalidPropertyValueErrorMessage(property, value));
				}
			}
			catch (WinRTApiException)
			{
				// Rethrown as is, so the unknown-property error from the default case is not
				// wrapped a second time.
				throw;
			}
			catch (Exception ex)
			{
				throw new WinRTApiException(WinRTFailureReason.GenericException, InvalidPropertyValueErrorMessage(property, value), ex);
			}
		}

		protected override SensorRecord Poll(uint timeout)
		{
			var pedometerReading = _sensor.GetCurrentReadings();
			if (pedometerReading == null)
				throw new WinRTApiException(WinRTFailureReason.ReadingIsNull, GetReadingNullError());

			if (!pedometerReading.Any())
				throw new WinRTApiException(WinRTFailureReason.ReadingIsEmpty, GetReadingEmptyError());

			// Taken once before the lazy Select, so every step kind's record carries the same
			// system time.
			var systemTimeSTamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime();
			var records = pedometerReading.Select(keyValuePair => GetSensorRecord(keyValuePair.Value, systemTimeSTamp));
			return new AggregateSensorRecord(records);
		}

		public override bool StartEvent()
		{
			if (_sensor == null)
				return false;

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

		/// <summary>
		/// Dropping the handler makes ReadingChanged ignore any event that still arrives.
		/// </summary>
		protected override void Clear()
		{
			_dataReceived = null;
		}

		#region Helpers

		private void ReadingChanged(Windows.Devices.Sensors.Pedometer sender, Windows.Devices.Sensors.PedometerReadingChangedEventArgs e)
		{
			if (_dataReceived == null) return;
			var record = GetSensorRecord(e.Reading);
			_dataReceived(record, null, SensorEventType.ReadingChanged);
		}

		private SensorRecord GetSensorRecord(Windows.Devices.Sensors.PedometerReading reading, DateTime? systemTimeStamp = null)
		{
			var sensorRecord = new SensorRecord
			{
				Data = new[] { reading.CumulativeSteps, reading.CumulativeStepsDuration.TotalMilliseconds },
				DataString = new[] { reading.StepKind.ToString() },
				Metadata = new[] { _metadata },
				Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId) { Description = SensorType.Pedometer.ToString() },
				TimeStamp = reading.Timestamp.LocalDateTime,
				SystemTimeStamp = systemTimeStamp ?? SensorViewerCommonUtils.GetHighPrecisionLocalTime()
			};

			return sensorRecord;
		}

		#endregion

	}
}
