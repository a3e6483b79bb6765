/*
 * Wraps a Windows Runtime ActivitySensor as a WinRTSensor that reports the current activity and
 * its confidence. One of the InitDefault overloads must run first. It stores the data callback,
 * obtains the sensor, subscribes it to every ActivityType and adds one entry per type to
 * activityItems. That list then backs the SubscribedActivities property, which GetProperty reads
 * and SetProperty writes. Readings reach the callback from Poll's async completion or from
 * ReadingChanged between StartEvent and StopEvent, and GetSensorRecord converts them in both
 * paths.
 */
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;

namespace ActionManager.Win10ActionProvider.Sensors
{
    public class Win10ActivitySensor : WinRTSensor
    {
        /// <summary>
        /// Column names for each record, matching the order of the DataString that GetSensorRecord
        /// builds: activity first, then confidence.
        /// </summary>
        private readonly Metadata _metadata = new Metadata(SensorType.ActivitySensor.ToString(),
            new[] { "Activity", "Confidence" });

        #region Private fields

        private const SensorType SENSOR_TYPE = SensorType.ActivitySensor;

        /// <summary>
        /// Shown as the supported-activities value when the sensor reports an empty list.
        /// </summary>
        private const string NONE = "None";

        private ActivitySensor _sensor;

        private NewSensorDataReceived _dataReceived;

        #endregion

        #region Public fields

        /// <summary>
        /// Each initialization adds one entry per ActivityType value, in the order Enum.GetValues
        /// returns them, all starting as true. SetProperty matches entries to activity types by
        /// position.
        /// </summary>
        public List<ObservableActivityProperty> activityItems = new List<ObservableActivityProperty>();

        #endregion

        #region Sensor general methods

        /// <summary>
        /// Asynchronous setup for the default activity sensor. It throws WinRTApiException with
        /// SensorNotFound when no sensor is returned.
        /// </summary>
        public override async Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;

            // ConfigureAwait(false) lets the rest of the method run without returning to the
            // caller's synchronization context.
            _sensor = await GetSensorWithTimeout(ActivitySensor.GetDefaultAsync(), timeout).ConfigureAwait(false);

            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorNotFound, SensorInitFailedError());
            }
            // Subscribes the sensor to every activity type, and each list entry starts as true to
            // mirror this.
            foreach (var type in Enum.GetValues(typeof(ActivityType)))
            {
                _sensor.SubscribedActivities.Add((ActivityType)type);
                var prop = new ObservableActivityProperty(((ActivityType)type).ToString(), true);
                activityItems.Add(prop);
            }
        }

        /// <summary>
        /// Synchronous setup for one enumerated device, marking the sensor as supporting several
        /// instances of this type.
        /// </summary>
        public override bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            SupportMultipleInstance = true;
            try
            {
                // Blocks on Result, and any exception from the lookup, including a wrapped
                // AggregateException, is turned into SensorNotFound.
                _sensor = GetSensorWithTimeout(ActivitySensor.FromIdAsync(sensorDevice.Id), timeout).Result;
            }
            catch (Exception)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorNotFound, SensorInitFailedError());
            }
            if (_sensor == null)
            {
                throw new WinRTApiException(WinRTFailureReason.SensorNotFound, SensorInitFailedError());
            }
            foreach (var type in Enum.GetValues(typeof(ActivityType)))
            {
                _sensor.SubscribedActivities.Add((ActivityType)type);
                var prop = new ObservableActivityProperty(((ActivityType)type).ToString(), true);
                activityItems.Add(prop);
            }
            return true;
        }

        public override SensorType SensorType => SENSOR_TYPE;

        /// <summary>
        /// Builds the properties shown for the sensor, each value read through a
        /// GetSafelyReadOnlyProperty or GetSafelyReadWriteProperty lambda. It throws
        /// NotSupportedException before initialization.
        /// </summary>
        public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor general)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }

            // The supported list is read once here, and its lambda joins it one activity per line,
            // so Walking and Stationary become "Walking\nStationary".
            var supported = _sensor.SupportedActivities;
            var subscribed = _sensor.SubscribedActivities;

            var properties = new List<PropertyViewModel>
            {
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceID,
                    () => _sensor.DeviceId),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.MinimumReportInterval,
                    () => _sensor.MinimumReportInterval.ToString(CultureInfo.InvariantCulture)),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.PowerInMilliwatts,
                    () => _sensor.PowerInMilliwatts.ToString(CultureInfo.InvariantCulture)),
                GetSafelyReadOnlyProperty(ReadOnlySensorProperty.SupportedActivities, () => supported.Count == 0 ?  NONE : string.Join("\n", supported)),
                GetSafelyReadWriteProperty(ReadWriteSensorProperty.SubscribedActivities,
                    ()=> activityItems, api, general)
            };

            // Appends any extra read-only properties that the base class holds.
            if (SensorReadOnlyProperties != null)
            {
                properties.AddRange(SensorReadOnlyProperties);
            }
            return properties;
        }

        /// <summary>
        /// SubscribedActivities is the only readable property, and it returns the activityItems
        /// list object itself.
        /// </summary>
        public override object GetProperty(ReadWriteSensorProperty property)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            switch (property)
            {
                case ReadWriteSensorProperty.SubscribedActivities:
                    return activityItems;
                default:
                    throw new WinRTApiException(WinRTFailureReason.PropertyNotFound, PropertyNotExistsErrorMessage(property.ToString()));
            }
        }

        /// <summary>
        /// Expects value to be a sequence of ObservableActivityProperty whose Value flags follow
        /// the same order as activityItems.
        /// </summary>
        public override void SetProperty(ReadWriteSensorProperty property, object value)
        {
            if (_sensor == null)
            {
                throw new NotSupportedException();
            }
            try
            {
                switch (property)
                {
                    case ReadWriteSensorProperty.SubscribedActivities:

                        IEnumerable<ObservableActivityProperty> activityItems =  value as IEnumerable<ObservableActivityProperty>;
                        // If value is not such a sequence, the cast yields null and Select throws.
                        // The catch below rethrows this as ArgumentOutOfRange with the original
                        // exception as inner.
                        bool[] results = activityItems.Select(v => v.Value).ToArray();

                        // Clears the subscription and rebuilds it from the flags, so it ends up
                        // matching them exactly. For example, flags true, false, true subscribe
                        // the activity types whose underlying values are 0 and 2.
                        _sensor.SubscribedActivities.Clear();
                        for (int i = 0; i < results.Length; i++)
                        {
                            // Writes only the entries whose flag differs. An input longer than
                            // activityItems makes this index throw, and that exception is wrapped
                            // below.
                            if (this.activityItems[i].Value != results[i]) { this.activityItems[i].Value = results[i]; }
                            // Position i is cast straight to ActivityType, which ties each list
                            // position to the enum member whose underlying value is i.
                            var item = (ActivityType)i;

                            if (results[i])
                            {
                                _sensor.SubscribedActivities.Add(item);
                            }
                        }

                        break;
                    default:
                        throw new WinRTApiException(WinRTFailureReason.ArgumentOutOfRange, InvalidPropertyValueErrorMessage(property, value));
                }
            }
            catch (WinRTApiException)
            {
                // A WinRTApiException, such as the one from the default case, passes through
                // unchanged instead of being wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                throw new WinRTApiException(WinRTFailureReason.ArgumentOutOfRange, InvalidPropertyValueErrorMessage(property, value), ex);
            }
        }

        protected override SensorRecord Poll(uint timeout)
        {
            var task = _sensor.GetCurrentReadingAsync();
            // The reading arrives later through the Completed callback and goes to _dataReceived,
            // so Poll always returns null. The callback skips readings that did not complete and
            // does nothing once Clear has run.
            task.Completed += (info, status) =>
            {
                var handler = _dataReceived;
                if (handler != null && status == Windows.Foundation.AsyncStatus.Completed)
                {
                    handler(GetSensorRecord(info.GetResults()), null);
                }
            };
            return null;
        }
        #endregion

        #region Event methods

        /// <summary>
        /// Attaches the handler. Since C# events allow repeated subscription, each StartEvent needs
        /// one matching StopEvent.
        /// </summary>
        public override bool StartEvent()
        {
            _sensor.ReadingChanged += ReadingChanged;
            return true;
        }

        public override bool StopEvent()
        {
            _sensor.ReadingChanged -= ReadingChanged;
            return true;
        }

        #endregion

        /// <summary>
        /// The Poll completion and ReadingChanged both check this field, so once it is null neither
        /// one delivers anything.
        /// </summary>
        protected override void Clear()
        {
            _dataReceived = null;
        }


        #region Private Methods

        /// <summary>
        /// On the event path, each changed reading is converted and forwarded with a null second
        /// argument, the same as in Poll.
        /// </summary>
        private void ReadingChanged(ActivitySensor sender, ActivitySensorReadingChangedEventArgs e)
        {
            if (_dataReceived != null)
            {
                _dataReceived(GetSensorRecord(e.Reading), null);
            }
        }

        /// <summary>
        /// Converts a reading into a record. A null reading gives a record that only identifies the
        /// sensor, with no data, metadata or timestamps, built without PersistentUniqueId.
        /// </summary>
        private SensorRecord GetSensorRecord(ActivitySensorReading reading)
        {
            if (reading == null)
            {
                return new SensorRecord { Sensor = new GeneralSensor(SensorType, SensorId) { Description = SensorType.ActivitySensor.ToString(), FriendlyName = SensorType.ActivitySensor.ToString() } };
            }
            var activity = reading.Activity;
            var confidence = reading.Confidence;
            // TimeStamp is the sensor's reading time converted to local time. SystemTimeStamp
            // comes from the shared high-precision local clock utility when the record is built.
            return new SensorRecord
            {
                DataString = new[] { activity.ToString(), confidence.ToString() },
                Metadata = new[] { _metadata },
                Sensor = new GeneralSensor(SensorType, SensorId, PersistentUniqueId) { Description = SensorType.ActivitySensor.ToString() },
                TimeStamp = reading.Timestamp.LocalDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };
        }

        #endregion
    }
}
