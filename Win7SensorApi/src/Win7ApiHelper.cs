using PelteRex.CommonResources;
using SensorViewer.Common;
using SensorViewer.Common.EventArgs;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.SensorValue;
using SensorViewer.Common.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Windows7.Sensors;
using Windows7.Sensors.Sensors.Orientation;

namespace Win7SensorApi
{
    /// <summary>
    /// Helper class to provide a single SensorApi instance for API user
    /// Also serves as a gateway between Win7 Sensors API and UI SensorViewer
    /// </summary>
    public class Win7ApiHelper
    {
        private const string SENSOR_DATA_TYPE_QUATERNION_FIELD = "SENSOR_DATA_TYPE_QUATERNION";
        private const string SENSOR_DATA_TYPE_ROTATION_MATRIX_FIELD = "SENSOR_DATA_TYPE_ROTATION_MATRIX";

        private static readonly ConcurrentDictionary<Windows7.Sensors.Sensor, InternalSensorWrapper>
            _availableSensors = new ConcurrentDictionary<Windows7.Sensors.Sensor, InternalSensorWrapper>();

        private static readonly Lazy<Win7ApiHelper> _instance = new Lazy<Win7ApiHelper>(() => new Win7ApiHelper(), true);

        private Win7ApiHelper()
        {
            SensorManager.SensorEnter += SensorEnter;
        }

        public static Win7ApiHelper Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Gets all Win7API sensors that are currently available
        /// </summary>
        /// <returns>List of SensorInitData (Sensor-type and SensorFields)</returns>
        public IEnumerable<SensorInitData> GetAllSensors()
        {
            // Clearing first means only sensors enumerated by this call can be looked up
            // afterwards. A GeneralSensor from an earlier enumeration then makes
            // GetWrapperForGeneralSensor throw.
            _availableSensors.Clear();

            Parallel.ForEach(SensorManager.GetAllSensors(), sensor =>
            {
                try
                {
                    // Any failure for one sensor is swallowed, so the sensor is left out of the
                    // result instead of aborting the whole enumeration.
                    InitializeSensor(sensor, checkIfExists: false);
                }
                catch (Exception)
                {
                }
            });

            // The null check guards lookups, because GetWrapperForGeneralSensor and this query
            // both dereference Value.
            return _availableSensors.Where(kvp => kvp.Value != null).Select(kvp =>
            {
                return new SensorInitData(kvp.Value.GeneralSensor, ConvertSensorFieldsToInterface(kvp.Value.SensorFields));
            }).ToList();
        }

        /// <summary>
        /// Gets all Win7API sensors that are currently available
        /// </summary>
        public async Task<int> GetAllSensorsAsync(Action<Win7AsyncSensorInitResult> sensorCreated,
           Action initCompleted, CancellationToken cancellationToken)
        {
            // We clear the dictionary so that only new sensors which are available will be counted.
            _availableSensors.Clear();

            // Only the enumeration is awaited and returned as a count; wrapper creation runs
            // afterwards in a separate task that is not awaited. Callers learn about each sensor
            // through sensorCreated and about the end through initCompleted, so the returned count
            // can arrive before any sensor is reported.
            Sensor[] sensors = await Task.Run(() => SensorManager.GetAllSensors(), cancellationToken);
            // Cancellation here surfaces as an OperationCanceledException inside this task, never
            // in the returned Task. The callbacks then stop without initCompleted being called, so
            // a caller must not wait on initCompleted once it has cancelled.
            Task.Factory.StartNew(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                Parallel.ForEach(sensors, new ParallelOptions() { CancellationToken = cancellationToken }, sensor =>
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        try
                        {
                            var sensorWrapper = InitializeSensor(sensor, checkIfExists: false);
                            cancellationToken.ThrowIfCancellationRequested();

                            if (sensorCreated != null)
                            {
                                sensorCreated(
                                    new Win7AsyncSensorInitResult(new SensorInitData(sensorWrapper.GeneralSensor,
                                        ConvertSensorFieldsToInterface(sensorWrapper.SensorFields))));
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // Rethrown so that cancellation stops Parallel.ForEach rather than
                            // being handled as a failed sensor by the general handler below.
                            throw;
                        }
                        catch (Exception e)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // A sensor whose normal initialization failed is still reported when a
                            // bare wrapper can be built. The original error is attached so the
                            // viewer can show the sensor together with its fault.
                            var sensorWrapper = TryInitializeFallbackSensor(sensor);
                            cancellationToken.ThrowIfCancellationRequested();

                            if (sensorCreated == null)
                            {
                                return;
                            }

                            if (sensorWrapper != null)
                            {
                                sensorCreated(
                                    new Win7AsyncSensorInitResult(
                                        new SensorInitData(sensorWrapper.GeneralSensor,
                                            ConvertSensorFieldsToInterface(sensorWrapper.SensorFields)),
                                        new SensorInitializationException(sensorWrapper.GeneralSensor, null, e)));
                            }
                            else
                            {
                                // Reported with a null sensor when even the fallback wrapper could
                                // not be built, so the caller still gets one result per enumerated
                                // sensor.
                                sensorCreated(
                                    new Win7AsyncSensorInitResult(new SensorInitializationException(null, null, e)));
                            }
                        }
                    });

                cancellationToken.ThrowIfCancellationRequested();
                if (initCompleted != null)
                {
                    initCompleted();
                }
            }, cancellationToken);

            return sensors.Length;
        }

        /// <summary>
        /// Starts the Win7 sensor by enabling its events sink.
        /// The sensor must be in READY/INITIALIZED state for proper starting.
        /// </summary>
        /// <param name="generalSensor"></param>
        public void StartSensorStreaming(GeneralSensor generalSensor)
        {
            var sensorWrapper = GetWrapperForGeneralSensor(generalSensor);
            var sensor = sensorWrapper.Key;

            // The event sink is enabled before the handlers are attached. Every call attaches the
            // handlers again, so starting the same sensor twice delivers each notification twice
            // until it is stopped.
            sensor.EnableEvents();
            sensor.DataUpdated += OnDataUpdated;
            sensor.EventReceived += OnEventReceived;
            sensor.StateChanged += OnStateChanged;
            sensor.SensorLeave += OnSensorLeave;
        }

        /// <summary>
        /// Stops the Win7 sensor by disabling its events sink.
        /// </summary>
        /// <param name="generalSensor"></param>
        public void StopSensorStreaming(GeneralSensor generalSensor)
        {
            KeyValuePair<Sensor, InternalSensorWrapper> sensorWrapper;
            try
            {
                sensorWrapper = GetWrapperForGeneralSensor(generalSensor);
            }
            catch
            {
                // Stopping a sensor that is no longer known, for example after it left, is a no-op
                // rather than an error.
                return;
            }
            var sensor = sensorWrapper.Key;

            // Taking the same lock as ReadReport and OnSensorLeave keeps the sink from being
            // disabled while a report is being read or the sensor is being disposed.
            lock (sensorWrapper.Value.SensorLock)
            {
                DisableEvents(sensor, disableEventSink: true);
            }
        }

        /// <summary>
        /// Returns the report interval currently configured for the specified generalSensor in milliseconds
        /// </summary>
        public uint GetReportInterval(GeneralSensor generalSensor)
        {
            return GetWrapperForGeneralSensor(generalSensor).Value.ReportInterval;
        }

        /// <summary>
        /// Sets new report interval for the specified generalSensor in milliseconds
        /// </summary>
        public void SetReportInterval(GeneralSensor generalSensor, uint value)
        {
            GetWrapperForGeneralSensor(generalSensor).Value.ReportInterval = value;
        }

        public Windows7.Sensors.SensorState GetState(GeneralSensor generalSensor)
        {
            var sensorWrapper = GetWrapperForGeneralSensor(generalSensor);

            return sensorWrapper.Key.State;
        }

        /// <summary>
        /// Gets current sensitivity values for a specific sensor.
        /// Sensitivity values are gathered only once - only the first time this method is called.
        /// Then the sensitivity values are cached for later use.
        /// </summary>
        public ISensorValue<object> GetSensitivity(GeneralSensor generalSensor)
        {
            var sensorWrapper = GetWrapperForGeneralSensor(generalSensor);

            return sensorWrapper.Value.GetUpdatedSensitivity();
        }

        /// <summary>
        /// Updates the sensitivity values of the specified generalSensor.
        /// The sensor can be in any state when setting these new sensitivity values.
        /// The specified valuesMap can be partial map containing only the sensitivity values which will be set.
        /// </summary>
        public void SetSensitivity(GeneralSensor generalSensor, IDictionary<ISensorDataField, object> valuesMap)
        {
            var sensorWrapper = GetWrapperForGeneralSensor(generalSensor);

            var sensitivityMap = new Dictionary<Win7SensorDataField, object>();
            // The valuesMap should always have the same type Win7SensorDataField 
            foreach (var valueForSensitivity in valuesMap)
            {
                var dataField = valueForSensitivity.Key as Win7SensorDataField;
                if (dataField == null)
                {
                    throw new InvalidCastException(string.Format("The key for set sensitivity in Win7Api must be from type {0}.",
                        typeof(Win7SensorDataField)));
                }
                sensitivityMap.Add(dataField, valueForSensitivity.Value);
            }

            sensorWrapper.Value.SetSensitivity(sensitivityMap);
        }

        /// <summary>
        /// Read sensor report, using an additional lock
        ///  to synchronize with the updates of the sensor data report
        /// </summary>
        /// <param name="generalSensor"></param>
        /// <returns></returns>
        public SensorRecord ReadReport(GeneralSensor generalSensor)
        {
            var sensorWrapper = GetWrapperForGeneralSensor(generalSensor);
            // A report read is skipped, returning null, while another thread holds the sensor
            // lock, for example during stop or removal. Callers must treat null as "no sample this
            // time".
            if (!Monitor.TryEnter(sensorWrapper.Value.SensorLock))
            {
                return null;
            }

            SensorDataReport dataReport;
            try
            {
                dataReport = sensorWrapper.Key.GetDataReport();
            }
            finally
            {
                Monitor.Exit(sensorWrapper.Value.SensorLock);
            }

            // Conversion happens outside the lock so the lock is held only for the call into the
            // sensor.
            return ConvertDataReportToRecord(sensorWrapper.Value.GeneralSensor, sensorWrapper.Key, dataReport);
        }

        public event EventHandler<SensorDataEventArgs> SensorDataUpdated;

        public event EventHandler<Win7SensorAddedEventArgs> SensorAdded;

        public event EventHandler<SensorEventArgs> SensorEventReceived;

        public event EventHandler<SensorStateChangedEventArgs> SensorStateChanged;

        public event EventHandler<SensorLeaveEventArgs> SensorLeave;

        /// <summary>
        /// SensorLeave stays subscribed so that a stopped sensor can still be removed when it
        /// disappears.
        /// </summary>
        private void DisableEvents(Sensor sensor, bool disableEventSink)
        {
            sensor.DataUpdated -= OnDataUpdated;
            sensor.EventReceived -= OnEventReceived;
            sensor.StateChanged -= OnStateChanged;

            if (disableEventSink)
            {
                // The sink is left enabled when the sensor has already left, because the sensor is
                // disposed right after.
                sensor.DisableEvents();
            }
        }

        private static GeneralSensor ValidateSensorEvent<T>(EventHandler<T> sensorEvent, Sensor sensor)
        {
            InternalSensorWrapper sensorWrapper;
            // A null result means either that nobody listens to the event or that the sensor was
            // already removed. Both callers then drop the notification.
            if (sensorEvent == null || !_availableSensors.TryGetValue(sensor, out sensorWrapper))
            {
                return null;
            }

            return sensorWrapper.GeneralSensor;
        }

        /// <summary>
        /// Sends a notification for an event that was received by the sensor.
        /// </summary>
        /// <remarks>This method is called by the Sensor API when the sensor notifies users about an event. In addition to the event type code, event records (data fields like Timestamp, State, EventData, Data #1, etc. which have been described in ISensorEvents) might be supplied as well in the supplied IDictionary. However, the Sensor API passes this Guid{} in the SensorDataReport{} class containing the IsEvent flag that notifies the users whether the Guid is part of an event or data record.
        /// <para>The Sensor API does not automatically refresh or update the sensor data after a report event is sent by the sensor. After the user receives the ISensorEventReport report, the user will need to call the ISensor::GetData() to get the latest data. A sensor may or may not generate new data fields after new data becomes available. The notification is most frequently used for events such as a device orientation change or a free-fall event.</para></remarks>
        private void OnEventReceived(Sensor sensor, Guid eventID, SensorDataReport dataReport)
        {
            // event sink is still registered and client application is processing Data, but Wrapper closed connection
            var generalSensor = ValidateSensorEvent(SensorEventReceived, sensor);
            if (generalSensor == null)
            {
                return;
            }

            SensorRecord record = null;
            if (dataReport != null)
            {
                record = ConvertDataReportToRecord(generalSensor, sensor, dataReport);
            }

            var guidName = String.Format("Unknown");
            sensor.InitializeGuidMap(sensor);
            // The cast assumes sensor.Guids is backed by a List<SensorGuid>. A match at index 0 is
            // treated as not found, so that entry is reported as "Unknown".
            var guidIndex = ((List<SensorGuid>) sensor.Guids).FindIndex(guid => guid.Guid == eventID);
            if (guidIndex > 0)
                guidName = ((List<SensorGuid>) sensor.Guids)[guidIndex].Name;

            SensorEventReceived(this, new SensorEventArgs(generalSensor, guidName, record, eventID));
        }

        /// <summary>
        /// Sends a notification of new data for this sensor. This is the most common report
        /// </summary>
        /// <remarks> This method is called by the Sensor API when the sensor notifies others that new data has arrived. The dataState object is the new data asked for. If the application has requested this event without accessing the data (either by GetData or GetProperty), then the application may ignore this event.</remarks>
        private void OnDataUpdated(Sensor sensor, SensorDataReport dataReport)
        {
            // event sink is still registered and client application is processing Data, but Wrapper closed connection
            var generalSensor = ValidateSensorEvent(SensorDataUpdated, sensor);
            if (generalSensor == null)
            {
                return;
            }

            var sensorRecord = ConvertDataReportToRecord(generalSensor, sensor, dataReport);
            if (sensorRecord == null)
            {
                return;
            }

            // Reached only when the validation above has shown a subscriber exists.
            SensorDataUpdated(this, new SensorDataEventArgs(sensorRecord.Sensor, sensorRecord));
        }

        private void OnStateChanged(Sensor sensor, Windows7.Sensors.SensorState state)
        {
            InternalSensorWrapper sensorWrapper;
            if (!_availableSensors.TryGetValue(sensor, out sensorWrapper))
            {
                return;
            }

            var convertedState = Win7SensorApiUtils.ConvertSensorState(state);
            // The cached state is updated even when no one listens to SensorStateChanged, so the
            // wrapper stays current.
            sensorWrapper.SetSensorState(convertedState);

            if (SensorStateChanged == null)
            {
                return;
            }
            SensorStateChanged(this, new SensorStateChangedEventArgs(sensorWrapper.GeneralSensor, convertedState));
        }

        private void OnSensorLeave(Sensor sensor, Guid sensorid)
        {
            InternalSensorWrapper sensorWrapper;
            if (!_availableSensors.TryGetValue(sensor, out sensorWrapper))
            {
                return;
            }

            // Unsubscribing, disposing and removing happen under the sensor lock, so a concurrent
            // ReadReport or StopSensorStreaming cannot touch the disposed sensor. After removal,
            // late callbacks are dropped by the lookups.
            lock (sensorWrapper.SensorLock)
            {
                DisableEvents(sensor, disableEventSink: false);
                sensor.Dispose();
                _availableSensors.TryRemove(sensor, out sensorWrapper);
            }

            if (SensorLeave != null)
            {
                // The wrapper variable was reassigned by TryRemove. If another thread removed the
                // sensor first, it can be null here.
                SensorLeave(this, new SensorLeaveEventArgs(sensorWrapper.GeneralSensor));
            }
        }

        private static SensorRecord ConvertDataReportToRecord(GeneralSensor generalSensor, Sensor sensor,
            SensorDataReport dataReport)
        {
            DateTime reportDateTime;
            try
            {
                // This depends on Timestamp throwing for a missing or invalid time.
                // DateTime.MinValue then marks a record that has no device time.
                reportDateTime = dataReport.Timestamp.ToLocalTime();
            }
            catch (Exception)
            {
                // Report may not contain valid timestamp and convertig it causes exception
                reportDateTime = DateTime.MinValue;
            }

            var sensorRecord = new SensorRecord
            {
                Sensor = generalSensor,
                TimeStamp = reportDateTime,
                SystemTimeStamp = SensorViewerCommonUtils.GetHighPrecisionLocalTime()
            };

            List<float> quaternionOrientationSensor;
            List<float> rotationMatrixOrientationSensor;
            UpdateRecord(sensorRecord, sensor, dataReport, generalSensor, out quaternionOrientationSensor,
                out rotationMatrixOrientationSensor);

            // A typed orientation report takes precedence over quaternion and matrix values
            // gathered from raw fields. The raw values are used only when both were found
            // complete: 4 quaternion floats and 9 matrix floats.
            var deviceOrientationReport = dataReport as DeviceOrientationReport;
            if (deviceOrientationReport != null)
            {
                sensorRecord = new DeviceOrientationSensorRecord(sensorRecord,
                    deviceOrientationReport.QuaternionAsArray, deviceOrientationReport.RotationMatrixAsArray);
            }
            else if (quaternionOrientationSensor.Count == 4 && rotationMatrixOrientationSensor.Count == 9)
            {
                sensorRecord = new DeviceOrientationSensorRecord(sensorRecord, quaternionOrientationSensor,
                    rotationMatrixOrientationSensor);
            }

            return sensorRecord;
        }

        private static float[] GetFloatArrayFromByteArray(byte[] byteArray)
        {
            // Each float takes 4 bytes, so a 16-byte quaternion becomes 4 floats and a 36-byte
            // matrix becomes 9. Any other length that is not a multiple of 4 gives null.
            if (byteArray.Length % 4 != 0)
            {
                return null;
            }
            var floatArray = new float[byteArray.Length / 4];

            var byteIndex = 0;
            var k = 0;
            while (byteIndex < byteArray.Length)
            {
                floatArray[k] = GetFloatFromByteArray(byteArray, byteIndex);
                byteIndex += 4;
                k++;
            }

            return floatArray;
        }

        private static float GetFloatFromByteArray(byte[] byteArray, int startIndex)
        {
            // BitConverter uses the machine's byte order.
            return BitConverter.ToSingle(byteArray, startIndex);
        }

        private static void UpdateRecord(SensorRecord sensorRecord, Sensor sensor, SensorDataReport customDataReport,
            GeneralSensor generalSensor,
            out List<float> quaternionOrientationSensor, out List<float> rotationMatrixOrientationSensor)
        {
            quaternionOrientationSensor = new List<float>();
            rotationMatrixOrientationSensor = new List<float>();
            var metadataList = new List<string>();
            var stringMetadataList = new List<string>();
            var stringDataList = new List<string>();
            var doubleDataList = new List<double>();

            try
            {
                foreach (var dataFieldAndValue in customDataReport.GetDataFieldsAsIDictionary())
                {
                    var sensorPropertyKey =
                        SensorValuesStorage.SensorKeys.FirstOrDefault(
                            spk => spk.PropertyKey.m_guid == dataFieldAndValue.Key.m_guid
                                   && spk.PropertyKey.m_pid == dataFieldAndValue.Key.m_pid);

                    // Known keys use their table name, which is what the quaternion and rotation
                    // matrix constants are compared against. Unknown keys fall back to a friendly
                    // string.
                    var dataFieldName = sensorPropertyKey == null ? dataFieldAndValue.Key.ToFriendlyString(sensor) : sensorPropertyKey.Name;
                    var dataFieldValue = dataFieldAndValue.Value as byte[];


                    {
                        double doubleValue;
                        // Any value whose text parses as a number goes into the numeric data with
                        // its name in metadataList. Everything else goes into the string lists, so
                        // the two name lists stay aligned with their own value arrays.
                        if ((dataFieldAndValue.Value != null) &&
                            (double.TryParse(dataFieldAndValue.Value.ToString(), out doubleValue)))
                        {
                            metadataList.Add(dataFieldName);
                            doubleDataList.Add(doubleValue);
                        }
                        else
                        {
                            if (dataFieldValue != null)
                            {
                                var stringArrValue = GetFloatArrayFromByteArray(dataFieldValue);
                                // The constant names are compared against dataFieldName. Buffers
                                // with the expected name but the wrong length fall through to the
                                // string output.
                                if (dataFieldName == SENSOR_DATA_TYPE_QUATERNION_FIELD && stringArrValue.Length == 4)
                                {
                                    quaternionOrientationSensor.AddRange(stringArrValue);
                                }
                                else if (dataFieldName == SENSOR_DATA_TYPE_ROTATION_MATRIX_FIELD && stringArrValue.Length == 9)
                                {
                                    rotationMatrixOrientationSensor.AddRange(stringArrValue);
                                }
                                else
                                {
                                    stringMetadataList.Add(dataFieldName);
                                    stringDataList.Add(String.Join(" ", stringArrValue));
                                }
                            }
                            else
                            {
                                string stringValue;
                                if (dataFieldAndValue.Value == null)
                                {
                                    stringValue = string.Empty;
                                }
                                else if (sensorPropertyKey != null && sensorPropertyKey.Vartype == VarEnum.VT_FILETIME)
                                {
                                    stringValue = ((DateTime)dataFieldAndValue.Value).ToString(CultureInfo.CurrentCulture);
                                }
                                else
                                {
                                    stringValue = dataFieldAndValue.Value.ToString();
                                }
                                stringMetadataList.Add(dataFieldName);
                                stringDataList.Add(stringValue);
                            }
                        }
                    }
                }
            }
            catch (COMException ex)
            {
                // When reading fails partway, field names gathered so far are dropped and replaced
                // by a single error entry paired with one NaN value.
                const int accessDeniedError = unchecked((int)0x800700E8);
                if (ex.ErrorCode == accessDeniedError)
                {
                    metadataList.Clear();
                    metadataList.Add(string.Format("ACCESS DENIED:{0}", ex.Message));
                }
                else
                {
                    metadataList.Clear();
                    metadataList.Add(string.Format("NO DATA ERROR:{0}", ex.Message));
                }
                doubleDataList.Add(double.NaN);
            }
            catch (UnauthorizedAccessException ex)
            {
                metadataList.Clear();
                metadataList.Add(string.Format("ACCESS DENIED:{0}", ex.Message));
                doubleDataList.Add(double.NaN);
            }
            catch (ArgumentException ex)
            {
                // Unlike the other handlers, this one keeps the names already collected before
                // adding the error entry.
                metadataList.Add(string.Format("ARGUMENT ERROR:{0}", ex.Message));
                doubleDataList.Add(double.NaN);
            }
            // The string field names are appended after the numeric names, so Metadata lists the
            // numeric fields first and then the string fields, in the same order as Data followed
            // by DataString.
            metadataList.AddRange(stringMetadataList);
            sensorRecord.Metadata = new[] { new Metadata(generalSensor.SensorType.ToString(), metadataList.ToArray()) };
            sensorRecord.Data = doubleDataList.ToArray();
            sensorRecord.DataString = stringDataList.ToArray();
        }

        /// <summary>
        /// Called only when Win7 Sensor is in Ready / Initialized state
        /// </summary>
        private void SensorEnter(Sensor sensor, Windows7.Sensors.SensorState state)
        {
            try
            {
                // When a sensor re-enters, its existing entry is kept because TryAdd does not
                // overwrite. The new wrapper is still used for the event that follows.
                var sensorWrapper = InitializeSensor(sensor, checkIfExists: false);

                var sensorStateKeyAndValue = sensorWrapper.SensorFields.FirstOrDefault(pr =>
                {
                    var spk = pr.Key;
                    if (spk == null)
                    {
                        return false;
                    }

                    return spk.PropertyKey == SensorPropertyKeys.SENSOR_PROPERTY_STATE;
                });

                PelteRex.CommonResources.SensorState? actualSensorState = null;
                if (sensorStateKeyAndValue.Key != null)
                {
                    var primitive = sensorStateKeyAndValue.Value as SensorPrimitiveValue;
                    if (primitive != null)
                    {
                        // This cast relies on the stored state value matching the numbering of the
                        // common SensorState enum.
                        actualSensorState = (PelteRex.CommonResources.SensorState)primitive.Value;
                    }
                }

                if (sensorWrapper.GeneralSensor != null && SensorAdded != null)
                {
                    SensorAdded(this, new Win7SensorAddedEventArgs(sensorWrapper.GeneralSensor, ConvertSensorFieldsToInterface(sensorWrapper.SensorFields), actualSensorState));
                }
            }
            catch (Exception)
            {
            }
        }

        private static KeyValuePair<Sensor, InternalSensorWrapper> GetWrapperForGeneralSensor(
            GeneralSensor generalSensor)
        {
            // This is a linear search by GeneralSensor equality over all wrappers.
            var sensorWrapper =
                _availableSensors.FirstOrDefault(dictData => dictData.Value != null &&
                                                             dictData.Value.GeneralSensor.Equals(generalSensor));
            if (sensorWrapper.Key == null)
            {
                throw new InvalidOperationException(
                    "API sensor instance never requested. Use GetAllSensors or GetSensorsByType method");
            }
            return sensorWrapper;
        }

        private static InternalSensorWrapper InitializeSensor(Sensor sensor, bool checkIfExists)
        {
            // Events are disabled before wrapping, so a sensor starts without a sink until
            // StartSensorStreaming enables it.
            sensor.DisableEvents();

            InternalSensorWrapper sensorWrapper = null;
            if (checkIfExists)
            {
                _availableSensors.TryGetValue(sensor, out sensorWrapper);
            }
            if (sensorWrapper != null)
            {
                return sensorWrapper;
            }

            sensorWrapper = new InternalSensorWrapper(sensor);

            // TryAdd keeps the first wrapper when several threads race for the same sensor, but
            // the caller still receives its own new wrapper.
            _availableSensors.TryAdd(sensor, sensorWrapper);

            return sensorWrapper;
        }

        private static InternalSensorWrapper TryInitializeFallbackSensor(Sensor sensor)
        {
            InternalSensorWrapper sensorWrapper;
            try
            {
                sensorWrapper = new InternalSensorWrapper(sensor);
            }
            catch
            {
                return null;
            }

            _availableSensors.TryAdd(sensor, sensorWrapper);

            return sensorWrapper;
        }

        private static IDictionary<ISensorDataField, ISensorValue<object>> ConvertSensorFieldsToInterface(
            IDictionary<Win7SensorDataField, ISensorValue<object>> sensorFields)
        {
            return sensorFields.ToDictionary(sensorField => (ISensorDataField)sensorField.Key,
                sensorField => sensorField.Value);
        }
    }
}
