/*
 * Wraps the helper from Win7ApiHelper.Instance behind the ISensorsApi interface, turning its raw
 * sensor data into view models and adapter events. The constructor subscribes to five helper
 * events. Each handler re-raises the event under the adapter's own event of the same name; the
 * data and sensor-event paths first rewrite the record's CSV sensor name, the data path also
 * renames duplicate axes, and the added path builds property view models. Queries, property
 * get/set and streaming calls go straight to the helper. Sensor-not-connected failures become
 * SensorLeave, and other failures go to SpecialEvents. Dispose removes the five subscriptions
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Exceptions;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.ViewModels;
using EventArgs = SensorViewer.Common.EventArgs;
using ISensorDataField = SensorViewer.Common.Interfaces.ISensorDataField;
using ISensorsApi = SensorViewer.Common.Interfaces.ISensorsApi;
using ISensorViewModel = SensorViewer.Common.Interfaces.ISensorViewModel;

namespace Win7SensorApi
{
    public sealed class SensorApiWin7Adapter : ISensorsApi, IDisposable
    {
        /// <summary>
        /// The helper comes from a static Instance property and may outlive this adapter, so its
        /// events keep the adapter reachable until Dispose unsubscribes.
        /// </summary>
        private readonly Win7ApiHelper _win7ApiHelper;

        public SensorApiWin7Adapter()
        {
            _win7ApiHelper = Win7ApiHelper.Instance;
            _win7ApiHelper.SensorAdded += InstanceSensorAdded;
            _win7ApiHelper.SensorDataUpdated += InstanceSensorDataUpdated;
            _win7ApiHelper.SensorStateChanged += InstanceSensorStateChanged;
            _win7ApiHelper.SensorEventReceived += InstanceSensorEventReceived;
            _win7ApiHelper.SensorLeave += InstanceSensorLeave;
        }

        private void InstanceSensorLeave(object sender, EventArgs.SensorLeaveEventArgs e)
        {
            SensorLeave?.Invoke(sender, e);
        }

        /// <summary>
        /// Returns before touching the record when nobody listens, so the CSV name rewrite is done
        /// only for records that will actually be delivered.
        /// </summary>
        private void InstanceSensorEventReceived(object sender, EventArgs.SensorEventArgs e)
        {
            if (SensorEventReceived == null)
                return;

            SensorRecordCsvHelper.UpdateCsvSensorName(e.SensorRecord, CustomSensorOsType.Windows);
            SensorEventReceived?.Invoke(sender, e);
        }

        private void InstanceSensorStateChanged(object sender, EventArgs.SensorStateChangedEventArgs e)
        {
            SensorStateChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Same early exit as the event path, so UpdateSensorRecord, including duplicate-axis
        /// renaming, runs only when a subscriber will receive the record.
        /// </summary>
        private void InstanceSensorDataUpdated(object sender, EventArgs.SensorDataEventArgs e)
        {
            if (SensorDataUpdated == null)
                return;

            UpdateSensorRecord(e.SensorRecord);
            SensorDataUpdated.Invoke(sender, e);
        }

        /// <summary>
        /// Because of the null-conditional call, the arguments, including the property view models
        /// built from PropertyList, are evaluated only when SensorAdded has a subscriber.
        /// </summary>
        private void InstanceSensorAdded(object sender, Win7SensorAddedEventArgs e)
        {
            SensorAdded?.Invoke(sender,
                new EventArgs.SensorAddedEventArgs(e.GeneralSensor,
                    PropertyViewModelHelper.Win7CreateViewModels(e.PropertyList, this, e.GeneralSensor), e.SensorState));
        }

        /// <summary>
        /// Mutates the incoming GeneralSensor by giving an empty or null FriendlyName the text
        /// "Unknown sensor", then builds a SensorViewModel whose state is known only if a state
        /// property parses.
        /// </summary>
        private ISensorViewModel CreateViewModel(SensorInitData sensorInitData)
        {
            if (string.IsNullOrEmpty(sensorInitData.GeneralSensor.FriendlyName))
                sensorInitData.GeneralSensor.FriendlyName = "Unknown sensor";

            SensorState state = default(SensorState);
            //parse sensor state for predefined sensors
            bool isStateSet;
            var pair = sensorInitData.SensorProperties
                .FirstOrDefault(e => e.Key.DisplayName.Equals("SENSOR_PROPERTY_STATE"));

            // KeyValuePair is a struct, so a FirstOrDefault miss yields a default pair rather than
            // null; comparing against default is how the miss is detected.
            if (!pair.Equals(default(KeyValuePair<ISensorDataField, ISensorValue<object>>)))
                isStateSet = Enum.TryParse(pair.Value.FriendlyString, out state);
            else
                isStateSet = false;


            return new SensorViewModel(this, sensorInitData.GeneralSensor,
                PropertyViewModelHelper.Win7CreateViewModels(sensorInitData.SensorProperties, this, sensorInitData.GeneralSensor), isStateSet ? state :null);
        }

        public IEnumerable<SensorViewer.Common.Interfaces.ISensorViewModel> GetAllSensors()
        {
            // ToList runs CreateViewModel once per sensor now, so enumerating the result again
            // does not rebuild view models or repeat the friendly-name rewrite.
            return _win7ApiHelper.GetAllSensors().Select(CreateViewModel).ToList();
        }

        public async Task<int> GetAsyncAllSensors(Action<ISensorsApi, SensorViewModelAsyncInitResult> sensorCreated,
            Action initCompleted,
            CancellationToken cancellationToken)
        {
            // With no sensorCreated callback, a null action is handed to the helper.
            Action<Win7AsyncSensorInitResult> action = null;
            if (sensorCreated != null)
            {
                // On an Error result the view model is built only if init data came with it, and
                // is paired with the error; for any other status the init data is turned into a
                // view model directly.
                action = result => sensorCreated.Invoke(this, result.InitStatus == AsyncSensorInitStatus.Error
                    ?   new SensorViewModelAsyncInitResult(result.SensorInitData == null ? null : CreateViewModel(result.SensorInitData), result.Error)
                    :   new SensorViewModelAsyncInitResult(CreateViewModel(result.SensorInitData)));
            }

            return await _win7ApiHelper.GetAllSensorsAsync(action, initCompleted, cancellationToken);
        }

        /// <summary>
        /// ReportInterval returns the helper's value as is; Sensitivity returns null unless the
        /// helper's value is a field-to-value dictionary; any other property type throws
        /// InvalidOperationException.
        /// </summary>
        public object GetProperty(GeneralSensor generalSensor, ReadWriteSensorProperty propertyType)
        {
            switch (propertyType)
            {
                case ReadWriteSensorProperty.ReportInterval:
                    return _win7ApiHelper.GetReportInterval(generalSensor);
                case ReadWriteSensorProperty.Sensitivity:
                    var value = _win7ApiHelper.GetSensitivity(generalSensor).Value as Dictionary<ISensorDataField, ISensorValue<object>>;
                    return value == null ?(object)null: PropertyViewModelHelper.Win7CreateSensitivityPropertyViewModel(value);
                default:
                    throw new InvalidOperationException("No such property");
            }
        }

        public void SetProperty(GeneralSensor generalSensor, ReadWriteSensorProperty propertyType, object newValue)
        {
            // Every exception in here, including the ArgumentExceptions thrown below, goes through
            // the catch, so it is reported and then rethrown.
            try
            {
                switch (propertyType)
                {
                    case ReadWriteSensorProperty.ReportInterval:
                        // The value is parsed from its text form, so "250" and the boxed number
                        // 250 both become 250u; a null, negative or non-numeric value throws and
                        // is caught below.
                        _win7ApiHelper.SetReportInterval(generalSensor, uint.Parse(newValue.ToString()));
                        break;
                    case ReadWriteSensorProperty.Sensitivity:
                        var sensitivityProperties = newValue as IEnumerable<ObservableSensitivityProperty>;
                        if (sensitivityProperties == null)
                            throw new ArgumentException("Value of Sensitivity property should be IEnumerable", nameof(newValue));

                        // Reuses the array when the caller already passed one, so the sequence is
                        // not enumerated once per key below.
                        var props = sensitivityProperties as ObservableSensitivityProperty[] ?? sensitivityProperties.ToArray();
                        // The current sensitivity is read only to get its key set; when it is not
                        // a dictionary nothing is written and no error is raised.
                        var value = _win7ApiHelper.GetSensitivity(generalSensor).Value as Dictionary<ISensorDataField, ISensorValue<object>>;

                        if (value != null)
                        {
                            // Each current key gets the Value of the property whose Name equals
                            // the key's DisplayName, so every existing key needs a matching
                            // property; properties with other names are ignored.
                            var newSensitivityValue = value.Keys.ToDictionary(
                                sensitivityValue => sensitivityValue,
                                sensitivityValue =>
                                    (object)props.FirstOrDefault(
                                        e => e.Name.Equals(sensitivityValue.DisplayName))
                                        .Value);


                            _win7ApiHelper.SetSensitivity(generalSensor, newSensitivityValue);
                        }
                        break;
                    default:
                        throw new ArgumentException("Property with this name cannot be set.");
                }
            }
            catch (Exception exception)
            {
                // Errors are reported to a SpecialEvents handler when one exists, and are always
                // rethrown.
                SpecialEvents?.Invoke(this, new EventArgs.ExceptionEventArgs(exception, generalSensor, "Property setting"));
                throw;
            }
        }

        /// <summary>
        /// A not-connected failure is swallowed and turned into SensorLeave, so callers see no
        /// exception; any other failure is reported and rethrown.
        /// </summary>
        public void StartSensorStreaming(GeneralSensor generalSensor)
        {
            try
            {
                _win7ApiHelper.StartSensorStreaming(generalSensor);
            }
            catch (Exception exception)
            {
                if (SensorExceptionsHelper.CheckIfSensorNotConnectedError(exception))
                {
                    SensorLeave?.Invoke(this, new EventArgs.SensorLeaveEventArgs(generalSensor));
                }
                else
                {
                    SpecialEvents?.Invoke(this, new EventArgs.ExceptionEventArgs(exception, generalSensor, "Start streaming"));
                    throw;
                }
            }
        }

        /// <summary>
        /// Mirrors StartSensorStreaming: a disconnected sensor leaves quietly, and other errors are
        /// reported and rethrown.
        /// </summary>
        public void StopSensorStreaming(GeneralSensor generalSensor)
        {
            try
            {
                _win7ApiHelper.StopSensorStreaming(generalSensor);
            }
            catch (Exception exception)
            {
                if (SensorExceptionsHelper.CheckIfSensorNotConnectedError(exception))
                {
                    SensorLeave?.Invoke(this, new EventArgs.SensorLeaveEventArgs(generalSensor));
                }
                else
                {
                    SpecialEvents?.Invoke(this, new EventArgs.ExceptionEventArgs(exception, generalSensor, " Stop streaming"));
                    throw;
                }
            }
        }

        /// <summary>
        /// Polls one report and publishes it; with no SensorDataUpdated subscriber the sensor is
        /// not read at all, and a null report publishes nothing.
        /// </summary>
        public void UpdateSensorData(GeneralSensor generalSensor)
        {
            if (SensorDataUpdated == null)
                return;

            try
            {
                var sensorRecord = _win7ApiHelper.ReadReport(generalSensor);
                if (sensorRecord == null)
                    return;
                UpdateSensorRecord(sensorRecord);
                SensorDataUpdated(this, new EventArgs.SensorDataEventArgs(generalSensor, sensorRecord));
            }
            catch (Exception exception)
            {
                // A disconnect raises SensorLeave; other errors become a debug message when
                // SpecialEvents has a handler, and are rethrown only when it has none.
                if (SensorExceptionsHelper.CheckIfSensorNotConnectedError(exception))
                   SensorLeave?.Invoke(this, new EventArgs.SensorLeaveEventArgs(generalSensor));
                else if (SpecialEvents != null)
                    SpecialEvents(this, new EventArgs.SensorLoggingEventArgs(MessageType.Debug, "Update Sensor Data Warning for: " + generalSensor.FriendlyName + exception.Message));
                else throw;
            }

        }

        /// <summary>
        /// Shared by the pushed path and the polled UpdateSensorData path, so both deliver records
        /// with the same naming.
        /// </summary>
        private void UpdateSensorRecord(SensorRecord sensorRecord)
        {
            SensorRecordCsvHelper.UpdateCsvSensorName(sensorRecord, CustomSensorOsType.Windows);
            UpdateDuplicatedAxes(sensorRecord);
        }

        /// <summary>
        /// Only Metadata[0] is checked. For ["X","Y","X","X"] the counter holds X at 0, then the
        /// second X gets index 1 and becomes "X_1", and the third becomes "X_2", giving
        /// ["X","Y","X_1","X_2"].
        /// </summary>
        private void UpdateDuplicatedAxes(SensorRecord sensorRecord)
        {
            if (sensorRecord.Metadata == null)
                return;

            var counter = new Dictionary<string, int>();
            var newFields = new List<string>();
            bool fieldFound = false;
            foreach (var field in sensorRecord.Metadata[0].DataFields)
            {
                //get dictionary item (key, count) where key == field, return count into out parameter
                int index;
                string modifiedField;
                // On a miss TryGetValue sets index to 0, so a first occurrence is stored with
                // count 0 and keeps its plain name.
                if (!counter.TryGetValue(field, out index))
                    modifiedField = field;
                else
                {
                    fieldFound = true;
                    ++index;
                    //remove occurrence for such field
                    modifiedField = $"{field}_{index}";
                    // Remove followed by Add below replaces the stored count, since Add throws on
                    // an existing key.
                    counter.Remove(field);
                }
                counter.Add(field, index);
                newFields.Add(modifiedField);
            }

            // The array is replaced only when a duplicate was seen, so records with unique fields
            // keep their original array.
            if (fieldFound)
                sensorRecord.Metadata[0].DataFields = newFields.ToArray();
        }

        /// <summary>
        /// Has no exception handling, so failures from the helper's GetState reach the caller
        /// directly.
        /// </summary>
        public SensorState? GetSensorStatus(GeneralSensor generalSensor)
        {
            // The native state is mapped as the helper and the sensor wrapper map it.
            return Win7SensorApiUtils.ConvertSensorState(_win7ApiHelper.GetState(generalSensor));
        }

        #region EventHandlers

        /// <summary>
        /// Forwarded events keep the helper's sender, while events raised directly by this class
        /// use the adapter as sender.
        /// </summary>
        public event EventHandler<EventArgs.SensorDataEventArgs> SensorDataUpdated;
        public event EventHandler<EventArgs.SensorAddedEventArgs> SensorAdded;
        public event EventHandler<EventArgs.SensorEventArgs> SensorEventReceived;
        public event EventHandler<EventArgs.SensorStateChangedEventArgs> SensorStateChanged;
        public event EventHandler<EventArgs.SensorLeaveEventArgs> SensorLeave;
        /// <summary>
        /// Carries either ExceptionEventArgs or SensorLoggingEventArgs through a plain
        /// EventHandler, so handlers must check the argument type.
        /// </summary>
        public event EventHandler SpecialEvents;

        #endregion

        /// <summary>
        /// Only removes this adapter's handlers; the shared helper itself is left running for other
        /// users of Instance.
        /// </summary>
        public void Dispose()
        {
            _win7ApiHelper.SensorAdded -= InstanceSensorAdded;
            _win7ApiHelper.SensorDataUpdated -= InstanceSensorDataUpdated;
            _win7ApiHelper.SensorStateChanged -= InstanceSensorStateChanged;
            _win7ApiHelper.SensorEventReceived -= InstanceSensorEventReceived;
            _win7ApiHelper.SensorLeave -= InstanceSensorLeave;
        }
    }
}
