/*
 * Adapts WinRT sensors to the ISensorsApi contract: a derived class starts sensor initialization
 * through InitializeListOfSupportedSensors, and each result is passed to a callback that records
 * the sensor in a GeneralSensor-to-WinRTSensor mapping and builds a view model for it. An
 * enumeration call (GetAsyncAllSensors or GetAllSensors) must run first, because property access,
 * streaming, polling and disposal all look sensors up in that mapping. Readings arrive either
 * pushed through NewSensorDataHandler or polled through UpdateSensorData, and both paths raise
 * SensorDataUpdated. Failures are sorted: a sensor that has gone raises SensorLeave, WinRT API
 * errors become logging messages on SpecialEvents, and other errors are raised on SpecialEvents
 * and then rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelteRex;
using PelteRex.CommonResources;
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.EventArgs;
using SensorViewer.Common.Exceptions;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.ViewModels;

namespace WinRTActionProvider.Abstract
{
    /// <summary>
    /// Base for WinRT sensor providers; subclasses supply the sensor list, while this class owns
    /// the mapping, error routing and the six events, each stored in its own private delegate
    /// field.
    /// </summary>
    public abstract class WinRTSensorDataProvider : ISensorsApi, IDisposable
    {
        #region WinRTSensorDataProviderData

        /// <summary>
        /// Timeout passed to WinRTSensor.ReadReport on every poll in UpdateSensorData.
        /// </summary>
        private const int POLL_TIMEOUT = 100;
        /// <summary>
        /// Timeout passed to WinRTSensor.InitDefault for every sensor in InitializeSensor;
        /// protected so subclasses can use the same value.
        /// </summary>
        protected const int INITIALIZATION_TIMEOUT = 10000;
        
        /// <summary>
        /// Guards only reads of _generalSensorMapping through the GeneralSensorMapping property;
        /// the enumeration methods assign the field without taking it.
        /// </summary>
        private readonly object _lazyLock = new object();        
        /// <summary>
        /// Replaced with a fresh ConcurrentDictionary at the start of each enumeration, so sensors
        /// from an earlier enumeration are dropped; the concurrent type lets initialization
        /// callbacks add entries from several tasks.
        /// </summary>
        private IDictionary<GeneralSensor, WinRTSensor> _generalSensorMapping;
        private EventHandler<SensorDataEventArgs> _sensorDataUpdated;
        private EventHandler<SensorAddedEventArgs> _sensorAddedEvent;
        private EventHandler<SensorEventArgs> _sensorEventReceived;
        private EventHandler<SensorStateChangedEventArgs> _sensorStateChanged;
        private EventHandler<SensorLeaveEventArgs> _sensorLeaveEvent;
        /// <summary>
        /// Shared channel for loosely typed notifications: exceptions, initialization errors and
        /// logging messages are all raised here with different EventArgs types.
        /// </summary>
        private EventHandler _specialEvents;
        
        /// <summary>
        /// Before any enumeration the field is null and this returns a new empty dictionary, so an
        /// indexer lookup throws KeyNotFoundException and Dispose has nothing to dispose.
        /// </summary>
        private IDictionary<GeneralSensor, WinRTSensor> GeneralSensorMapping
        {
            get
            {
                lock (_lazyLock)
                {
                    return _generalSensorMapping ?? new Dictionary<GeneralSensor, WinRTSensor>();
                }
            }
        }

        #endregion
        
        protected WinRTSensorDataProvider()
        {
            // GetType() returns the concrete subclass, so log entries carry the derived provider's
            // name rather than this base class.
            Logger = log4net.LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Implemented by derived classes to begin initializing their sensors, reporting each
        /// success or failure through the callback; the returned tasks are what both enumeration
        /// methods wait on.
        /// </summary>
        protected abstract Task[] InitializeListOfSupportedSensors(Action<GeneralSensorAsyncInitResult> newSensorEvent);

        protected log4net.ILog Logger { get; private set; }

        /// <summary>
        /// Get all sensors present on the system by executing callback delegate
        /// </summary>
        /// <param name="sensorCreated"></param>
        /// <param name="initCompleted"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<int> GetAsyncAllSensors(Action<ISensorsApi, SensorViewModelAsyncInitResult> sensorCreated, Action initCompleted, CancellationToken cancellationToken)
        {
            // Resetting the mapping before starting initialization means each callback below adds
            // to a new, empty dictionary.
            _generalSensorMapping = new ConcurrentDictionary<GeneralSensor, WinRTSensor>();
            var tasks = InitializeListOfSupportedSensors(generalSensorAsyncInitResult =>
            {
                // Once cancellation is requested, later results are dropped entirely: they are not
                // mapped and sensorCreated is not called.
                if (cancellationToken.IsCancellationRequested)
                    return;
                if (generalSensorAsyncInitResult.InitStatus == AsyncSensorInitStatus.Error)
                {
                    // WinRT API errors arrive wrapped as the inner exception; they are only logged
                    // as Info or Error messages, while any other error is passed to the caller as
                    // a failed SensorViewModelAsyncInitResult.
                    var winRTApiException = generalSensorAsyncInitResult.Error.InnerException as WinRTApiException;
                    if (winRTApiException != null)
                    {
                        LogWinRTError(winRTApiException);
                    }
                    else 
                    {
                        sensorCreated(this, new SensorViewModelAsyncInitResult(generalSensorAsyncInitResult.Error));
                    }
                }
                // Adding through the ICollection interface of ConcurrentDictionary throws
                // ArgumentException when an equal GeneralSensor key is already present.
                _generalSensorMapping.Add(generalSensorAsyncInitResult.SensorInitData);
                // The WinRTSensor lists its own properties; the list is handed to the view model
                // so the UI can show them.
                var proprties = generalSensorAsyncInitResult.SensorInitData.Value.GetAllProperties(this, generalSensorAsyncInitResult.SensorInitData.Key).ToList();

                // Allowing to create the vector sensors of every Win8.1 device but keeping them disabled, 
                //   to be able to choose if to enable them or not, and not as long as they are not really supported,
                //   simple because the device doesn't fully support it. 
                sensorCreated(this, new SensorViewModelAsyncInitResult(new SensorViewModel(this, generalSensorAsyncInitResult.SensorInitData.Key, proprties, null)));

            });
          
            // initCompleted runs after every initialization task finishes; if the token is
            // cancelled first, the continuation is cancelled and initCompleted is not called.
            Task.Factory.ContinueWhenAll(tasks, e => { initCompleted(); }, cancellationToken);

            // Returns an already completed task whose value is the number of initialization tasks
            // started, not the number of sensors found; sensors keep arriving through
            // sensorCreated after this returns.
            return Task.FromResult(tasks.Length);
        }

        /// <summary>
        /// Owner introspector sensors
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ISensorViewModel> GetAllSensors()
        {
            List<SensorViewModel> result = new List<SensorViewModel>();
            // Same reset as in the asynchronous variant; callers get a fresh mapping on every
            // call.
            _generalSensorMapping = new ConcurrentDictionary<GeneralSensor, WinRTSensor>();
            // Wait the result
            var tasks = InitializeListOfSupportedSensors(generalSensor =>
            {
                // Errors are reported through SendSensorInitializationError, which logs WinRT API
                // errors and raises other errors on SpecialEvents.
                if (generalSensor.InitStatus == AsyncSensorInitStatus.Error)
                {
                    SendSensorInitializationError(generalSensor.Error.GeneralSensor.SensorType, generalSensor.Error);
                }
                _generalSensorMapping.Add(generalSensor.SensorInitData);
                result.Add(new SensorViewModel(this, generalSensor.SensorInitData.Key, generalSensor.SensorInitData.Value.GetAllProperties(this, generalSensor.SensorInitData.Key).ToList().ToObservableCollection(), null));
            });
            // Blocks the calling thread until all initialization tasks have finished, so result
            // holds every sensor reported before returning.
            Task.WaitAll(tasks);
            return result;
        }
        
        /// <summary>
        /// Get specific sensor property value
        /// </summary>
        /// <param name="generalSensor"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public object GetProperty(GeneralSensor generalSensor, ReadWriteSensorProperty property)
        {
            try
            {
                // A sensor missing from the mapping makes the indexer throw KeyNotFoundException,
                // which is not caught here; only WinRT API errors are turned into a null result.
                return GeneralSensorMapping[generalSensor].GetProperty(property);
            }
            catch(WinRTApiException winRTApiException)
            {
                LogWinRTError(winRTApiException);
                return null;
            }
        }

        /// <summary>
        /// Set specific sensor device property
        /// </summary>
        /// <param name="generalSensor"></param>
        /// <param name="propertyType"></param>
        /// <param name="newValue"></param>
        public void SetProperty(GeneralSensor generalSensor, ReadWriteSensorProperty propertyType, object newValue)
        {
            try
            {
                // Unlike GetProperty, a WinRT API failure is logged and then rethrown so the
                // caller learns that the write failed.
                GeneralSensorMapping[generalSensor].SetProperty(propertyType, newValue);
            }
            catch (WinRTApiException winRTApiException)
            {
                LogWinRTError(winRTApiException);
                throw;
            }
        }

        /// <summary>
        /// Start streaming internal sensor
        /// </summary>
        /// <param name="generalSensor"></param>
        public void StartSensorStreaming(GeneralSensor generalSensor)
        {
            try
            {
                // Begins event-driven readings, which reach subscribers through
                // NewSensorDataHandler, the handler registered in InitializeSensor.
                GeneralSensorMapping[generalSensor].StartEvent();
            }
            catch (Exception ex)
            {
                // A sensor with no data or one that is no longer connected is treated as having
                // left: SensorLeave is raised and the exception is swallowed.
                if (ex is NoDataException || SensorExceptionsHelper.CheckIfSensorNotConnectedError(ex))
                {
                    OnSensorLeave(new SensorLeaveEventArgs(generalSensor));
                }
                else
                {
                    if (_specialEvents != null)
                    {
                        // Other failures are first announced on SpecialEvents with the operation
                        // label, then rethrown by the bare throw, which keeps the original stack
                        // trace.
                        _specialEvents(this, new ExceptionEventArgs(ex, generalSensor, "Start streaming"));
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Stop streaming internal sensor
        /// </summary>
        /// <param name="generalSensor"></param>
        public void StopSensorStreaming(GeneralSensor generalSensor)
        {
            try
            {
                // Error handling mirrors StartSensorStreaming, with the label "Stop streaming" on
                // reported exceptions.
                GeneralSensorMapping[generalSensor].StopEvent();
            }
            catch (Exception ex)
            {
                if (ex is NoDataException || SensorExceptionsHelper.CheckIfSensorNotConnectedError(ex))
                {
                    OnSensorLeave(new SensorLeaveEventArgs(generalSensor));
                }
                else
                {
                    if (_specialEvents != null)
                    {
                        _specialEvents(this, new ExceptionEventArgs(ex, generalSensor, "Stop streaming"));
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Update the sensor with new data
        /// </summary>
        /// <param name="generalSensor"></param>
        public void UpdateSensorData(GeneralSensor generalSensor)
        {
            // Without SensorDataUpdated subscribers nothing is read, so polling with no listener
            // does not touch the sensor.
            if (_sensorDataUpdated == null)
                return;

            try
            {
                // ReadReport may return null, for example when no report is available within
                // POLL_TIMEOUT; a null record raises nothing.
                var sensorRecord = GeneralSensorMapping[generalSensor].ReadReport(POLL_TIMEOUT);
                if (sensorRecord != null)
                {
                    // An aggregate record is fanned out into one SensorDataUpdated event per
                    // polling record, in the order PollingRecords yields them; a plain record
                    // raises a single event.
                    var aggregateSensorRecord = sensorRecord as AggregateSensorRecord;
                    if (aggregateSensorRecord != null)
                    {
                        foreach (var record in aggregateSensorRecord.PollingRecords)
                        {
                            OnSensorDataUpdated(new SensorDataEventArgs(generalSensor, record));
                        }
                    }
                    else
                    {
                        OnSensorDataUpdated(new SensorDataEventArgs(generalSensor, sensorRecord));
                    }
                }
            }
            catch (WinRTApiException winRTApiException)
            {
                // WinRT API errors during polling are logged as messages and never rethrown, so
                // one failed poll does not interrupt the caller's polling loop.
                LogWinRTError(winRTApiException);
            }
            catch(Exception ex)
            {
                // Lost-sensor errors raise SensorLeave as in the streaming methods, but unlike
                // them other errors are rethrown without any SpecialEvents notification.
                if (ex is NoDataException || SensorExceptionsHelper.CheckIfSensorNotConnectedError(ex))
                {
                    OnSensorLeave(new SensorLeaveEventArgs(generalSensor));
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Always returns null; no state is read from the WinRT sensor.
        /// </summary>
        public SensorState? GetSensorStatus(GeneralSensor generalSensor)
        {
            return null;
        }

        /// <summary>
        /// Explicit accessors so subscription is lock-free; every event below uses the same pattern
        /// on its own field.
        /// </summary>
        public event EventHandler<SensorDataEventArgs> SensorDataUpdated
        {
            add
            {
                // Snapshot of the current delegate; each pass of the loop combines the new handler
                // into the latest snapshot.
                EventHandler<SensorDataEventArgs> eventHandler = _sensorDataUpdated;
                EventHandler<SensorDataEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    // CompareExchange stores the combined delegate only if the field still equals
                    // comparand and returns the value it found; when another thread changed the
                    // field in between, the loop retries with that newer value, so no concurrent
                    // subscription is lost.
                    eventHandler = Interlocked.CompareExchange(ref _sensorDataUpdated, (EventHandler<SensorDataEventArgs>)Delegate.Combine(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
            remove
            {
                EventHandler<SensorDataEventArgs> eventHandler = _sensorDataUpdated;
                EventHandler<SensorDataEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    // Same retry loop with Delegate.Remove; removing a handler that was never
                    // added leaves the delegate unchanged, so the loop ends after one pass.
                    eventHandler = Interlocked.CompareExchange(ref _sensorDataUpdated, (EventHandler<SensorDataEventArgs>)Delegate.Remove(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
        }

        /// <summary>
        /// Allow the user to subscribe to the SensorAdded event
        /// </summary>
        public virtual event EventHandler<SensorAddedEventArgs> SensorAdded
        {
            add
            {
                EventHandler<SensorAddedEventArgs> eventHandler = _sensorAddedEvent;
                EventHandler<SensorAddedEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorAddedEvent, (EventHandler<SensorAddedEventArgs>)Delegate.Combine(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
            remove
            {
                EventHandler<SensorAddedEventArgs> eventHandler = _sensorAddedEvent;
                EventHandler<SensorAddedEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorAddedEvent, (EventHandler<SensorAddedEventArgs>)Delegate.Remove(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
        }
        
        public event EventHandler<SensorEventArgs> SensorEventReceived
        {
            add
            {
                EventHandler<SensorEventArgs> eventHandler = _sensorEventReceived;
                EventHandler<SensorEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorEventReceived, (EventHandler<SensorEventArgs>)Delegate.Combine(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
            remove
            {
                EventHandler<SensorEventArgs> eventHandler = _sensorEventReceived;
                EventHandler<SensorEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorEventReceived, (EventHandler<SensorEventArgs>)Delegate.Remove(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
        }
        
        public event EventHandler<SensorStateChangedEventArgs> SensorStateChanged
        {
            add
            {
                EventHandler<SensorStateChangedEventArgs> eventHandler = _sensorStateChanged;
                EventHandler<SensorStateChangedEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorStateChanged, (EventHandler<SensorStateChangedEventArgs>)Delegate.Combine(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
            remove
            {
                EventHandler<SensorStateChangedEventArgs> eventHandler = _sensorStateChanged;
                EventHandler<SensorStateChangedEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorStateChanged, (EventHandler<SensorStateChangedEventArgs>)Delegate.Remove(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
        }

        public event EventHandler<SensorLeaveEventArgs> SensorLeave
        {
            add
            {
                EventHandler<SensorLeaveEventArgs> eventHandler = _sensorLeaveEvent;
                EventHandler<SensorLeaveEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorLeaveEvent, (EventHandler<SensorLeaveEventArgs>)Delegate.Combine(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
            remove
            {
                EventHandler<SensorLeaveEventArgs> eventHandler = _sensorLeaveEvent;
                EventHandler<SensorLeaveEventArgs> comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _sensorLeaveEvent, (EventHandler<SensorLeaveEventArgs>)Delegate.Remove(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
        }

        /// <summary>
        /// Carries exceptions, initialization errors and logging messages, so subscribers must
        /// inspect the EventArgs type to tell them apart.
        /// </summary>
        public event EventHandler SpecialEvents
        {
            add
            {
                EventHandler eventHandler = _specialEvents;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _specialEvents, (EventHandler)Delegate.Combine(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
            remove
            {
                EventHandler eventHandler = _specialEvents;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _specialEvents, (EventHandler)Delegate.Remove(comparand, value), comparand);
                }
                while (eventHandler != comparand);
            }
        }

        /// <summary>
        /// Disposes every mapped WinRTSensor in parallel; because the property is used, an
        /// unenumerated provider disposes nothing instead of throwing.
        /// </summary>
        public virtual void Dispose()
        {
            Parallel.ForEach(GeneralSensorMapping, sensor =>
            {
                sensor.Value.Dispose();
            });
        }

        #region Internal Function

        /// <summary>
        /// Initializes one WinRTSensor and reports the outcome through newSensorEvent, turning any
        /// exception into an error result, so the returned task completes normally whether
        /// initialization succeeds or fails.
        /// </summary>
        protected async Task InitializeSensor(WinRTSensor sensor, Action<GeneralSensorAsyncInitResult> newSensorEvent)
        {
            try
            {
                // NewSensorDataHandler is registered here, so pushed readings from this sensor
                // flow into SensorDataUpdated once streaming starts.
                await sensor.InitDefault(INITIALIZATION_TIMEOUT, NewSensorDataHandler);
                sensor.SensorId = 0;
                // The GeneralSensor key is built from the type and the id just assigned; its
                // friendly name is the enum name of the sensor type.
                GeneralSensor winGeneralSensor = new GeneralSensor(sensor.SensorType, sensor.SensorId);
                winGeneralSensor.FriendlyName = sensor.SensorType.ToString();
                
                if (newSensorEvent != null)
                {
                    newSensorEvent.Invoke(new GeneralSensorAsyncInitResult(new KeyValuePair<GeneralSensor, WinRTSensor>(winGeneralSensor, sensor)));
                }
            }
            catch (Exception ex)
            {
                if (newSensorEvent != null)
                {
                    // The error result carries a SensorInitializationException with a null
                    // GeneralSensor, with the sensor type and original message in its text and the
                    // original exception as inner exception.
                    newSensorEvent.Invoke(new GeneralSensorAsyncInitResult(new SensorInitializationException(null, "Error during initialization " + sensor.SensorType + "sensors: " + ex.Message, ex)));
                }
            }
        }

        /// <summary>
        /// Derives an id by counting sensors already mapped that match this one: vector or computed
        /// sensors match by GUID, every other type by SensorType. With two accelerometers already
        /// mapped, a third gets id 2, so ids are zero-based in the order sensors are added.
        /// </summary>
        protected uint GetNewSensorId(WinRTSensor sensor)
        {
            int id = 0;

            if (sensor.SensorType == SensorType.VECTOR_SENSOR_OR_COMPUTED)
            {
                // Reads the field directly rather than through GeneralSensorMapping, so it needs
                // an enumeration to have created the mapping first.
                id = _generalSensorMapping.Values.Count(e => e.SensorGUID == sensor.SensorGUID);
            }
            else
            {
                id = _generalSensorMapping.Values.Count(e => e.SensorType == sensor.SensorType);
            }
            return (uint) id;
        }
        /// <summary>
        /// Builds the view model for one writable property; the default parameter lets callers
        /// attach a read error to display.
        /// </summary>
        public virtual PropertyViewModel GetCorrespondingReadWriteProperty(ReadWriteSensorProperty propertyType, object property, GeneralSensor generalSensor, Exception ex = null)
        {
            switch (propertyType)
            {
                case ReadWriteSensorProperty.SENSOR_STATUS:
                case ReadWriteSensorProperty.ReportInterval:
                    // The unboxing cast accepts only a boxed uint or null, and null becomes 0; a
                    // value of any other type throws InvalidCastException.
                    return new UintPropertyViewModel(propertyType, (uint?) property ?? 0, this, generalSensor, ex);
                default:
                    // Unsupported property types produce an "Unknown" read-only entry that carries
                    // an ArgumentOutOfRangeException instead of throwing it.
                    return new ReadOnlyPropertyViewModel("Unknown", null, new ArgumentOutOfRangeException("propertyType", propertyType, null));
            }
        }

        /// <summary>
        /// Callback registered with each sensor in InitializeSensor; only ReadingChanged events are
        /// handled, and every other event type is ignored.
        /// </summary>
        protected void NewSensorDataHandler(SensorRecord data, object param, SensorEventType eventType)
        {
            // A reading with neither Data nor DataString is reported on SpecialEvents as a
            // NullReferenceException rather than forwarded as data.
            if (eventType == SensorEventType.ReadingChanged && (data.Data == null && data.DataString == null))
            {
                if (_specialEvents != null)
                {
                    _specialEvents(this, new ExceptionEventArgs(new NullReferenceException("Get null readings from sensor"), data.Sensor, "Read Data"));
                }
            }
            else if (eventType == SensorEventType.ReadingChanged)
            {
                OnSensorDataUpdated(new SensorDataEventArgs(data.Sensor, data));
            }
        }

        /// <summary>
        /// Routes initialization errors: WinRT API errors become Info or Error messages, while
        /// other errors are written to the log4net logger and raised on SpecialEvents as
        /// SensorInitializationErrorEventArgs.
        /// </summary>
        protected void SendSensorInitializationError(SensorType sensorType, Exception ex)
        {
            var winRTApiException = ex as WinRTApiException;
            if (winRTApiException != null)
            {
                LogWinRTError(winRTApiException);
            }
            else
            {
                Logger.Error(ex.Message, ex);
                if (_specialEvents != null)
                {
                    _specialEvents(this, new SensorInitializationErrorEventArgs(sensorType, ex));
                }
            }
        }

        protected void OnSensorDataUpdated(SensorDataEventArgs e)
        {
            // Copying the field to a local before the null check keeps a concurrent unsubscribe
            // from setting it to null between the check and the call; the other On methods do the
            // same.
            EventHandler<SensorDataEventArgs> eventHandler = _sensorDataUpdated;
            if (eventHandler == null)
                return;
            // Sets the CSV sensor name on the record for Windows before handlers see it, and only
            // when someone is subscribed.
            SensorRecordCsvHelper.UpdateCsvSensorName(e.SensorRecord, CustomSensorOsType.Windows);
            eventHandler(this, e);
        }

        protected void OnSensorStateChanged(SensorStateChangedEventArgs e)
        {
            EventHandler<SensorStateChangedEventArgs> eventHandler = _sensorStateChanged;
            if (eventHandler == null)
                return;
            eventHandler(this, e);
        }

        protected void OnSensorLeave(SensorLeaveEventArgs e)
        {
            EventHandler<SensorLeaveEventArgs> eventHandler = _sensorLeaveEvent;
            if (eventHandler == null)
                return;
            eventHandler(this, e);
        }

        protected void OnSensorAdded(SensorAddedEventArgs e)
        {
            EventHandler<SensorAddedEventArgs> eventHandler = _sensorAddedEvent;
            if (eventHandler == null)
                return;
            eventHandler(this, e);
        }

        protected void OnSensorEventReceived(SensorEventArgs e)
        {
            EventHandler<SensorEventArgs> eventHandler = _sensorEventReceived;
            if (eventHandler == null)
                return;
            eventHandler(this, e);
        }

        /// <summary>
        /// Logging messages go only to SpecialEvents; with no subscriber they are dropped and
        /// nothing is written to the log4net logger.
        /// </summary>
        protected void SendLoggingEvent(MessageType messageType, string message)
        {
            if (_specialEvents != null)
            {
                _specialEvents(this, new SensorLoggingEventArgs(messageType, message));
            }
        }

        protected void LogWinRTError(WinRTApiException winRTApiException)
        {
            // READING_NULL, READING_EMPTY and SENSOR_INIT_FAILED are reported as Info; every other
            // failure reason is reported as Error.
            switch (winRTApiException.FailureReason)
            {
                case WinRTFailureReason.READING_NULL:
                case WinRTFailureReason.READING_EMPTY:
                case WinRTFailureReason.SENSOR_INIT_FAILED:
                    SendLoggingEvent(MessageType.Info, winRTApiException.Message);
                    return;
                default:
                    SendLoggingEvent(MessageType.Error, winRTApiException.Message);
                    return;
            }
        }
        #endregion
        
    }
}
