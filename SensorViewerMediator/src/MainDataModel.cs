/*
 * Abstract base model that keeps one sensor API active at a time, builds an observable list of
 * sensor view models from that API's callbacks, and reports loading progress and log messages.
 * ReloadApi tears down the current API, builds a new one for the requested ApiType on a worker
 * thread and hooks its events. It then starts an asynchronous enumeration whose per-sensor
 * callback adds view models and advances the loaded count. Sensors is shared between API callback
 * threads and the UI: additions and removals driven by API events run on
 * GlobalSynchronizationContext.InterfaceSynchronizationContext under _sensorsLock, and lookups
 * take the same lock. Subclasses supply SaveLog, and every log line passes through PrintLog.
 * Dispose clears the API synchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.EventArgs;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.Utils;
using SensorViewer.Common.ViewModels;
using WpfResources.Utils;
using Win10ActionProvider;
using WinRTActionProvider;

namespace SensorViewer.Mediator
{
    /// <summary>
    /// ClearApi, CreateNewApi and ReloadApi write SettingsDataModel.LastMessage without a null
    /// check, so a derived class has to set SettingsDataModel before an API is loaded or cleared.
    /// </summary>
    public abstract class MainDataModel : BaseViewModel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Replaced by CreateNewApi on each reload. NewSensorInitialized compares a callback's
        /// sender with this reference to drop results that still arrive from an earlier API.
        /// </summary>
        private ISensorsApi _api;
        /// <summary>
        /// Used only as the log prefix. ClearApi resets it to None before the old API is disposed,
        /// so errors logged during disposal carry the None prefix.
        /// </summary>
        protected ApiType _currentApiType = ApiType.None;
        /// <summary>
        /// Recreated for each enumeration in GetSensorsAsync. It is cancelled only when a running
        /// initialization is ended by ClearApi, and disposed on the next enumeration or in Dispose.
        /// </summary>
        private CancellationTokenSource _cancelInitialization;
        private bool _isInitializationInProgress;
        private int _countOfAllPossibleSensors;
        private int _countOfLoadedSensors;
        /// <summary>
        /// Guards every read and write of Sensors made from this class, since API callbacks and the
        /// UI thread both touch the list.
        /// </summary>
        private readonly object _sensorsLock = new object();

        #endregion

        #region Abstract methods 

        protected abstract void SaveLog(string message, MessageType messageType);

        #endregion

        #region Abstract properties

        protected abstract bool IfAsyncGettingSensors { get; }

        #endregion

        /// <summary>
        /// The collection is created once and never replaced, because ClearApi empties it instead
        /// of swapping it. Bindings to Sensors therefore stay valid across API reloads.
        /// </summary>
        protected MainDataModel()
        {
            Sensors = new ObservableCollection<ISensorViewModel>();
        }

        #region ILog

        public void PrintLog(string message, MessageType messageType)
        {
            // Every log line is prefixed with the active API in brackets. While no API is loaded
            // the prefix comes from ApiType.None.
            message = "[" + _currentApiType.GetDescriptionOrDefault() + "]" + message;
            SaveLog(message, messageType);
        }

        #endregion

        #region Properties

        public SettingsDataModel SettingsDataModel { get; protected set; }
        /// <summary>
        ///     Sensor list.
        /// </summary>
        public ObservableCollection<ISensorViewModel> Sensors { get; private set; }

        /// <summary>
        ///     Sensor count for all possible APIs.
        /// </summary>
        public int CountOfAllPossibleSensors
        {
            get { return _countOfAllPossibleSensors; }
            set
            {
                _countOfAllPossibleSensors = value;
                RaisePropertyChanged("CountOfAllPossibleSensors");
            }
        }

        /// <summary>
        ///     Count of loaded sensors.
        /// </summary>
        public int CountOfLoadedSensors
        {
            get { return _countOfLoadedSensors; }
            set
            {
                _countOfLoadedSensors = value;
                RaisePropertyChanged("CountOfLoadedSensors");
            }
        }

        /// <summary>
        /// Uses Interlocked because this is reached both from an API callback thread (the error
        /// path) and from the UI thread (inside the Send in NewSensorInitialized). The public
        /// setter does a plain write.
        /// </summary>
        private void IncrementCountOfLoadedSensors()
        {
            Interlocked.Increment(ref _countOfLoadedSensors);
            RaisePropertyChanged("CountOfLoadedSensors");
        }

        /// <summary>
        ///     Flag showing if the initialization is in progress.
        /// </summary>
        public bool IsInitializationInProgress
        {
            get { return _isInitializationInProgress; }
            set
            {
                _isInitializationInProgress = value;
                RaisePropertyChanged("IsInitializationInProgress");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Switch the API.
        /// </summary>
        public async Task ReloadApi(ApiType apiType)
        {
            // Runs outside the try. ClearApi catches and logs failures from disposing sensors or
            // the old API itself, so a bad old API doesn't stop the new one from loading.
            await ClearApi();
            try
            {
                await CreateNewApi(apiType);
                SettingsDataModel.LastMessage = "Loading sensors";
                // Total 1 and loaded 0 make the progress read 0 of 1 rather than 0 of 0 until the
                // API returns the real total from GetAsyncAllSensors.
                CountOfAllPossibleSensors = 1;
                CountOfLoadedSensors = 0;
                IsInitializationInProgress = true;
                await GetSensorsAsync();
            }
            catch (AggregateException aex)
            {
                PrintLog($"Errors occured: \n{string.Join("\n", aex.InnerExceptions)}", MessageType.Error);
            }
            catch (Exception ex)
            {
                PrintLog("Error occured while loading API: " + ex.Message, MessageType.Error);
            }
        }


        /// <summary>
        /// Disposes the previous token source before making a new one, so each enumeration has its
        /// own token. The API calls NewSensorInitialized per sensor and the lambda once at the end,
        /// which ends loading through InitCompleted(true). The awaited return value becomes the
        /// total shown in the progress.
        /// </summary>
        private async Task GetSensorsAsync()
        {
            if (_cancelInitialization != null)
            {
                _cancelInitialization.Dispose();
            }

            _cancelInitialization = new CancellationTokenSource();

            CountOfAllPossibleSensors = await _api.GetAsyncAllSensors(NewSensorInitialized, () => InitCompleted(true), _cancelInitialization.Token);
        }

        /// <summary>
        /// Hooked onto each view model in NewSensorInitialized and unhooked in ClearApi just before
        /// that view model is disposed.
        /// </summary>
        protected void SensorOnErrorEvent(object sender, ExceptionEventArgs exceptionEventArgs)
        {
            PrintLog(
                $"Error occured while performing action {exceptionEventArgs.Action} for sensor: {exceptionEventArgs.GeneralSensor.FriendlyName}. Message: {exceptionEventArgs.Exception.Message}\n",
                MessageType.Error);
        }

        /// <summary>
        /// Binds the logger to whichever API is active at the moment of the call. Nothing in this
        /// class updates an existing logger when ReloadApi later swaps the API.
        /// </summary>
        public DataLogger CreateDataLogger(string logPath, TimestampType loggingTimestampType)
        {
            return new DataLogger(_api, logPath, loggingTimestampType);
        }

        #endregion

        #region Private methods

        /// <summary>
        ///     Destroy current API.
        /// </summary>
        private async Task ClearApi()
        {
            // Does nothing when no API has been created yet.
            if (_api != null)
            {
                SettingsDataModel.LastMessage = "Clearing old api";

                // Ends a running enumeration first. InitCompleted(false) resets the counters and
                // cancels the token passed to GetAsyncAllSensors.
                if (IsInitializationInProgress)
                {
                    InitCompleted(false);
                }

                // Events are detached before anything is disposed, so the old API can no longer
                // add sensors to, or update sensors in, the list being cleared.
                RemoveApiEvents();
                _currentApiType = ApiType.None;

                // The copy is taken before Clear so the view models can still be unhooked and
                // disposed after the visible list is empty.
                var sensorsCopy = Sensors.ToList();

                bool gotLock = false;
                try
                {
                    // The ref gotLock form lets the finally block release the monitor only if it
                    // was actually taken.
                    Monitor.Enter(_sensorsLock, ref gotLock);
                    Sensors.Clear();
                }
                finally
                {
                    if (gotLock)
                    {
                        Monitor.Exit(_sensorsLock);
                    }
                }

                // Disposal runs on the thread pool so a slow sensor or API doesn't block the
                // caller. Each sensor's exception is logged and the loop moves on, and the API is
                // disposed after all sensors.
                await Task.Run(
                    () =>
                    {
                        foreach (ISensorViewModel sensor in sensorsCopy)
                        {
                            try
                            {
                                sensor.ErrorEvent -= SensorOnErrorEvent;
                                sensor.Dispose();
                            }
                            catch (Exception exception)
                            {
                                PrintLog(exception.Message, MessageType.Error);
                            }
                        }

                        try
                        {
                            _api.Dispose();
                        }
                        catch (Exception exception)
                        {
                            PrintLog(exception.Message, MessageType.Error);
                        }
                    }).ConfigureAwait(false);
            }
        }

        /// <summary>
        ///     Create new API.
        /// </summary>
        private async Task CreateNewApi(ApiType apiType)
        {
            SettingsDataModel.LastMessage = "Creating new api";

            // Construction and event hookup run on the thread pool, so a slow API constructor
            // doesn't block the caller.
            await Task.Run(
                () =>
                {
                    // Set before the switch, so the error that ReloadApi logs for an unsupported
                    // value already carries that value as its prefix.
                    _currentApiType = apiType;
                    switch (apiType)
                    {
                        case ApiType.Windows7:
                            _api = new Win7SensorApi.SensorApiWin7Adapter();
                            break;
                        case ApiType.Windows8:
                            _api = new Win8SensorDataProvider();
                            break;
                        case ApiType.Windows10:
                            _api = new Win10SensorDataProvider();
                            break;
                        default:
                            // Unknown values, including ApiType.None, abort the reload. ReloadApi
                            // catches the exception and logs it.
                            throw new ArgumentOutOfRangeException("apiType", apiType, null);
                    }

                    // Called only after _api holds the new instance, since SetUpApiEvents
                    // subscribes through that field.
                    SetUpApiEvents();
                });
        }

        private void SetUpApiEvents()
        {
            _api.SensorDataUpdated += SensorDataUpdated;
            _api.SensorAdded += ApiOnSensorAdded;
            _api.SensorEventReceived += ApiOnSensorEventReceived;
            _api.SensorLeave += ApiOnSensorLeave;
            _api.SensorStateChanged += ApiOnSensorStateChanged;
            _api.SpecialEvents += ApiOnSpecialEvents;
        }

        private void RemoveApiEvents()
        {
            _api.SensorDataUpdated -= SensorDataUpdated;
            _api.SensorAdded -= ApiOnSensorAdded;
            _api.SensorEventReceived -= ApiOnSensorEventReceived;
            _api.SensorLeave -= ApiOnSensorLeave;
            _api.SensorStateChanged -= ApiOnSensorStateChanged;
            _api.SpecialEvents -= ApiOnSpecialEvents;
        }

        /// <summary>
        /// Matches by GeneralSensor.Equals, so updates for a sensor not yet in the list are
        /// dropped. The lock covers only the lookup, and the update itself runs outside it.
        /// </summary>
        private void SensorDataUpdated(object sender, SensorDataEventArgs e)
        {
            ISensorViewModel sensor;
            lock (_sensorsLock)
            {
                sensor = Sensors.FirstOrDefault(f => f.GeneralSensor.Equals(e.GeneralSensor));
            }

            if (sensor != null)
            {
                sensor.SensorDataUpdated(e.SensorRecord);
            }
        }

        /// <summary>
        /// The three casts are independent. Any other argument type is ignored without a log line.
        /// </summary>
        private void ApiOnSpecialEvents(object sender, EventArgs eventArgs)
        {
            var error = eventArgs as SensorInitializationErrorEventArgs;
            if (error != null)
            {
                PrintLog(
                    $"Error occured while initializing sensor {error.SensorType}: {error.Exception.Message}\n", MessageType.Error);
            }

            var exception = eventArgs as ExceptionEventArgs;
            if (exception != null)
            {
                PrintLog(
                    $"Error occured while performing action {exception.Action} for sensor: {exception.GeneralSensor.FriendlyName}. Message: {exception.Exception.Message}.\n",
                    MessageType.Error);
            }

            var loggingMessage = eventArgs as SensorLoggingEventArgs;
            if (loggingMessage != null)
            {
                PrintLog(loggingMessage.Message, loggingMessage.MessageType);
            }
        }

        /// <summary>
        /// A state change for an unknown sensor is logged at Info level and ignored.
        /// </summary>
        private void ApiOnSensorStateChanged(object sender, SensorStateChangedEventArgs e)
        {
            ISensorViewModel sensor;
            lock (_sensorsLock)
            {
                sensor = Sensors.FirstOrDefault(f => f.GeneralSensor.Equals(e.GeneralSensor));
            }

            if (sensor == null)
            {
                PrintLog("Sensor state changed event came, but no sensor with name " + e.GeneralSensor.FriendlyName + " has been found.", MessageType.Info);
                return;
            }

            var oldState = sensor.SensorState;
            sensor.SensorState = e.SensorState;

            PrintLog("Sensor " + e.GeneralSensor.FriendlyName + " changed it's state from " + oldState + " to " +
                     e.SensorState,
                MessageType.Info);
        }

        /// <summary>
        /// The view model is disposed at once on the callback thread, but its removal is posted, so
        /// the list can briefly hold a disposed item and the warning may be logged before the
        /// removal happens.
        /// </summary>
        private void ApiOnSensorLeave(object sender, SensorLeaveEventArgs e)
        {
            ISensorViewModel sensor;
            lock (_sensorsLock)
            {
                sensor = Sensors.FirstOrDefault(f => f.GeneralSensor.Equals(e.GeneralSensor));
            }
            if (sensor != null)
            {
                sensor.Dispose();
                GlobalSynchronizationContext.InterfaceSynchronizationContext.Post(
                    o =>
                    {
                        bool gotLock = false;
                        try
                        {
                            Monitor.Enter(_sensorsLock, ref gotLock);
                            Sensors.Remove(sensor);
                        }
                        finally
                        {
                            if (gotLock)
                            {
                                Monitor.Exit(_sensorsLock);
                            }
                        }
                    },
                    null);

                PrintLog("Sensor removed. Sensor name: " + e.GeneralSensor.FriendlyName, MessageType.Warning);
            }
        }

        private void ApiOnSensorEventReceived(object sender, SensorEventArgs e)
        {
            PrintLog("New sensor event. Sensor name: " + e.GeneralSensor.FriendlyName + ". Sensor event: " + e.EventFriendlyName, MessageType.Info);
        }

        /// <summary>
        /// Post returns immediately, so the success line can be logged before the item is in the
        /// list. Unlike NewSensorInitialized, this path neither hooks ErrorEvent nor advances the
        /// loaded count.
        /// </summary>
        private void ApiOnSensorAdded(object sender, SensorAddedEventArgs e)
        {
            GlobalSynchronizationContext.InterfaceSynchronizationContext.Post(
                o =>
                {
                    bool gotLock = false;
                    try
                    {
                        Monitor.Enter(_sensorsLock, ref gotLock);
                        Sensors.Add(new SensorViewModel(_api, e.GeneralSensor, e.PropertyList, e.SensorState));
                    }
                    finally
                    {
                        if (gotLock)
                        {
                            Monitor.Exit(_sensorsLock);
                        }
                    }
                },
               null);

            PrintLog($"New sensor added. Sensor name: {e.GeneralSensor.FriendlyName}", MessageType.Success);
        }

        /// <summary>
        /// Called with true from the API's completion callback and with false from ClearApi. Both
        /// paths zero the counters. Only the false path cancels the token, and only the true path
        /// raises InitializationCompleted.
        /// </summary>
        private void InitCompleted(bool isSuccessfull)
        {
            CountOfLoadedSensors = 0;
            CountOfAllPossibleSensors = 0;
            // Cleared before InitializationCompleted is raised, so a handler subscribed too late for
            // the event finds the load ended.
            IsInitializationInProgress = false;

            if (isSuccessfull)
            {
                PrintLog("Initialization ended", MessageType.Success);
                OnInitializationCompleted();
            }
            else
            {
                _cancelInitialization.Cancel();
                PrintLog("Initialization stopped", MessageType.Warning);
            }
        }

        /// <summary>
        /// The error branch and the SensorInitData branch are checked separately. An error result
        /// is logged, and it advances the loaded count only if IsSensorCountedInProgressMesure is
        /// set.
        /// </summary>
        private void NewSensorInitialized(ISensorsApi sender, SensorViewModelAsyncInitResult obj)
        {
            if (!ReferenceEquals(sender, _api))
            {
                return;
            }
          
            if (obj.InitStatus == AsyncSensorInitStatus.Error)
            {
                if (obj.Error.GeneralSensor == null)
                {
                    PrintLog(obj.Error.InnerException.Message, MessageType.Error);
                }
                else
                {
                    PrintLog(
                        $"Error occured while initializing sensor {obj.Error.GeneralSensor.FriendlyName}. Reason: {obj.Error.InnerException.Message}\n",
                        MessageType.Error);
                }

                if (obj.IsSensorCountedInProgressMesure)
                {
                    IncrementCountOfLoadedSensors();
                }
            }

            if (obj.SensorInitData != null)
            {
                PrintLog(
                    $"Sensor {obj.SensorInitData.SensorName} successfull initialized\n",
                    MessageType.Success);

                // Hooked before the view model is added, so errors it raises after it becomes
                // visible are already logged.
                obj.SensorInitData.ErrorEvent += SensorOnErrorEvent;

                SettingsDataModel.ConfigDataModel.UpdateSensorViewModel(obj.SensorInitData);

                // Send is synchronous, so this callback returns only after the sensor is in the
                // list and counted. For example, with a total of 4, the third counted result
                // leaves the progress at 3 of 4.
                GlobalSynchronizationContext.InterfaceSynchronizationContext.Send(
                    o =>
                    {
                        bool gotLock = false;
                        try
                        {
                            Monitor.Enter(_sensorsLock, ref gotLock);
                            Sensors.Add(obj.SensorInitData);
                        }
                        finally
                        {
                            if (gotLock)
                            {
                                Monitor.Exit(_sensorsLock);
                            }
                        }

                        if (obj.IsSensorCountedInProgressMesure)
                        {
                            IncrementCountOfLoadedSensors();
                        }
                    },
                    null);
            }
        }

        #endregion

        #region IDisposable methods

        /// <summary>
        /// The only await inside ClearApi uses ConfigureAwait(false), so its continuation doesn't
        /// have to get back onto the calling context that Wait is blocking.
        /// </summary>
        public void Dispose()
        {
            CsvLogger.DataLogger = null;

            ClearApi().Wait();
            if (_cancelInitialization != null)
            {
                _cancelInitialization.Dispose();
            }
        }

        public event EventHandler InitializationCompleted;

        /// <summary>
        /// The handler is copied to a local so that an unsubscribe between the null check and the
        /// call can't cause a null call. The event arguments are passed as null.
        /// </summary>
        protected virtual void OnInitializationCompleted()
        {
            var handler = InitializationCompleted;
            handler?.Invoke(this, null);
        }

        #endregion

    }
}
