/*
 * View model for one sensor: it takes incoming data records, shows their fields as axis rows and
 * on a plot, and drives polling, streaming and property refresh through the sensor API.
 * SensorDataUpdated counts each record and keeps only the newest one. A 100 ms timer, running only
 * while the sensor is selected, turns that record into axis values, and a 500 ms timer turns the
 * counts into an events-per-second figure. Polling uses its own timer, created at 500 ms, that
 * calls RefreshData, which skips a call while another read holds its lock. Streaming changes run
 * on a background task under a separate lock, and state round-trips through Serialize and
 * Deserialize as a SensorConfig.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Data;
using PelteRex.CommonResources;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Enums;
using SensorViewer.Common.EventArgs;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.PropertiesViewModels;
using SensorViewer.Common.Utils;
using WpfResources;
using WpfResources.Utils;
using Timer = System.Timers.Timer;
using Excp = System.Exception;

#endregion

namespace SensorViewer.Common.ViewModels
{
    public class SensorViewModel : BaseViewModel, ISensorViewModel, ISerializable, IDisposable
    {
        #region FIELDS

        private readonly ISensorsApi _api;
        
        /// <summary>
        /// Fires PollingTimerElapsed while polling is on; it is also handed to the polling-interval
        /// property view model built in the constructor.
        /// </summary>
        private readonly Timer _pollingTimer = new Timer(500);

        /// <summary>
        /// Two half-second buckets: index 0 counts records in the current 500 ms window, and index
        /// 1 holds the previous window's count, so their sum covers the last second.
        /// </summary>
        private readonly List<int> _counters = new List<int> {0, 0};
        private readonly Timer _refreshCounterTimer = new Timer(500);

        private AsyncRelayCommand _refreshCommand;
        private RelayCommand _minimizeCommand;
        private RelayCommand _popupCommand;
        private bool _isSelected;
        private bool _isStreamingEnabled;
        private bool _isStreamingChangeIsInProgress;
        private bool _isPollingEnabled;
        /// <summary>
        /// Turned on the first time a record has repeated field names; after that, repeated names
        /// are suffixed before lookup so each duplicate gets its own axis.
        /// </summary>
        private bool _multipleAxisNames;
        private int _eventsPerSecond;

        /// <summary>
        /// Newest record not yet shown: SensorDataUpdated writes it, and RefreshTimerTick takes and
        /// clears it, so records arriving between ticks overwrite each other and only the last is
        /// displayed.
        /// </summary>
        private SensorRecord _sensorRecordToUpdate;
        /// <summary>
        /// Sits in ReadWriteProperties only while polling is on, but Serialize always includes it.
        /// </summary>
        private readonly IntervalPropertyViewModel _intervalPropertyViewModel;
        private ObservableCollection<ReadWritePropertyViewModel> _readWriteProperties;
        private PlotViewModel _plotViewModel;
        private IEnumerable<AxisViewModel> _dataValuesList = new List<AxisViewModel>();
        /// <summary>
        /// Axis view models keyed by field name, suffixed when names repeat; DataValues is a list
        /// snapshot of these values, rebuilt only when an axis is added.
        /// </summary>
        private readonly IDictionary<string, AxisViewModel> _dataValues = new Dictionary<string, AxisViewModel>();
        private readonly Timer _refreshValuesTimer = new Timer(100);
        /// <summary>
        /// Axis names a loaded config hid before any axis of that name existed; AddAxisViewModel
        /// applies and removes each one as its axis appears.
        /// </summary>
        private readonly List<string> _knownDisabledAxes = new List<string>();

        /// <summary>
        /// Registered with WPF through EnableCollectionSynchronization as the lock for
        /// ReadWriteProperties.
        /// </summary>
        private readonly object _observableCollectionLock = new object();

        /// <summary>
        /// Held by RefreshData during a read; a call that fails to take it returns without reading.
        /// </summary>
        private readonly object _pollingLock = new object();

        /// <summary>
        /// Held for one streaming change; a change requested while another holds it is dropped, not
        /// queued.
        /// </summary>
        private readonly object _streamingLock = new object();

        private SensorState? _sensorState;

        #endregion



        #region Constructor

        /// <summary>
        /// Wires the timers and builds the property lists. Only the events-per-second timer starts
        /// here and runs until Dispose; the polling and value timers stay stopped until polling or
        /// selection turns them on.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:NoDisposeFalsePositive")]
        public SensorViewModel(ISensorsApi sensorApi, GeneralSensor generalSensor, IEnumerable<PropertyViewModel> properties,SensorState? sensorState)
        {
            GeneralSensor = generalSensor;
            _api = sensorApi;

            _pollingTimer.Elapsed += PollingTimerElapsed;
            SensorState = sensorState;
            PlotViewModel = new PlotViewModel();

            _refreshCounterTimer.Elapsed += RefreshTimerElapsed;
            _refreshCounterTimer.Start();

            _intervalPropertyViewModel = new IntervalPropertyViewModel(ReadWriteSensorProperty.PollingInterval, 500, _pollingTimer, null);

            // Materialized once so a lazy sequence is not enumerated again by the two OfType
            // passes.
            IList<PropertyViewModel> propertyList = properties as IList<PropertyViewModel> ?? properties.ToList();
            
            // Read-only properties are sorted in the list itself, while read-write properties are
            // sorted only through their collection view.
            ReadOnlyProperties = propertyList.OfType<ReadOnlyPropertyViewModel>().OrderBy(p => p.Name).ToList();

            _refreshValuesTimer.Elapsed += RefreshTimerTick;

            // The collection and its sorted default view are created on the UI context, because
            // collection views have affinity to the dispatcher thread.
            // Collection views exist only under a WPF dispatcher; the command line has none.
            GlobalSynchronizationContext.InterfaceSynchronizationContext.Send(o =>
            {
                // Assigning through the setter registers collection synchronization before the
                // sort is added.
                ReadWriteProperties = new ObservableCollection<ReadWritePropertyViewModel>(propertyList.OfType<ReadWritePropertyViewModel>());
                if (IsUnderWpfDispatcher)
                {
                    SortViewByName();
                }
            }, null);
        }

        /// <summary>
        /// True only when the shared UI context is a WPF dispatcher context; guards every
        /// view-related call.
        /// </summary>
        private static bool IsUnderWpfDispatcher
        {
            get { return GlobalSynchronizationContext.InterfaceSynchronizationContext is System.Windows.Threading.DispatcherSynchronizationContext; }
        }

        private void EnableViewSynchronization()
        {
            BindingOperations.EnableCollectionSynchronization(_readWriteProperties, _observableCollectionLock);
        }

        private void SortViewByName()
        {
            // Sorts the default view, not the collection, so later additions such as the interval
            // property still show in name order.
            CollectionViewSource.GetDefaultView(ReadWriteProperties).SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised for failed data reads and failed property refreshes, possibly on a background
        /// thread.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> ErrorEvent;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Takes the pending record and blanks every known axis. It then writes numeric values to
        /// the first Data.Length field names and string values to the field names after them, so
        /// Metadata[0].DataFields must list the numeric fields first and the string fields next, in
        /// record order.
        /// </summary>
        private void RefreshTimerTick(object sender, System.EventArgs e)
        {
            // With no new record, the tick does nothing and the last values stay shown.
            if (_sensorRecordToUpdate == null)
            {
                return;
            }

            var record = _sensorRecordToUpdate;
            _sensorRecordToUpdate = null;
            bool valueAdded = false;

            var meta = record.Metadata[0];

            foreach (var axisViewModel in _dataValues.Values)
            {
                // Blanking first leaves an empty value on any axis the new record does not fill.
                axisViewModel.Value = string.Empty;
            }

            if (record.Data != null)
            {
                double[] array = record.Data;
                for (int i = 0; i < array.Length; i++)
                {
                    string name = meta.DataFields[i];
                    string fieldUnit = meta.DataFieldUnits[i];
                    // Once duplicates are known, a repeated name gets the count of earlier fields
                    // with the same name: fields X, X, X become X0, X1 and X2, while unique names
                    // stay unchanged.
                    if (_multipleAxisNames && meta.DataFields.Count(f => f.Equals(name)) > 1)
                    {
                        name += CalculateOccurenceInArray(i, meta.DataFields, name);
                    }
                    
                    AxisViewModel axisVm;
                    if (_dataValues.TryGetValue(name, out axisVm))
                    {
                        axisVm.Value = array[i].ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // For an unknown name that repeats, suffixing turns on for this record and
                        // all later ones, and the name gets the same suffix as above.
                        if (meta.DataFields.Count(f => f.Equals(name)) > 1)
                        {
                            _multipleAxisNames = true;
                            name += CalculateOccurenceInArray(i, meta.DataFields, name);
                        }
                        AddAxisViewModel(new AxisViewModel(name, array[i].ToString(CultureInfo.InvariantCulture),fieldUnit));
                        valueAdded = true;
                    }
                }
            }

            if (record.DataString != null)
            {

                // j continues after the numeric fields, so string i maps to field Data.Length + i;
                // with 3 numbers and 2 strings, the strings use fields 3 and 4.
                for (int i = 0, j = record.Data != null ? record.Data.Length : 0; i < record.DataString.Length; i++, j++)
                {

                    string name = meta.DataFields[j];
                    string fieldUnit = meta.DataFieldUnits[j];
                    if (_multipleAxisNames && meta.DataFields.Count(f => f.Equals(name)) > 1)
                    {
                        name += CalculateOccurenceInArray(j, meta.DataFields, name);
                    }
                    AxisViewModel axisVm;
                    if (_dataValues.TryGetValue(name, out axisVm))
                    {
                        axisVm.Value = record.DataString[i];
                    }
                    else
                    {
                        if (meta.DataFields.Count(f => f.Equals(name)) > 1)
                        {
                            _multipleAxisNames = true;
                            name += CalculateOccurenceInArray(j, meta.DataFields, name);
                        }
                        AddAxisViewModel(new AxisViewModel(name, record.DataString[i],fieldUnit));
                        valueAdded = true;
                    }

                }
            }

            // The list is rebuilt only when an axis was added; value updates change objects the
            // current list already holds.
            if (valueAdded)
            {
                DataValues = _dataValues.Values.ToList();
            }
        }

        /// <summary>
        /// Counts entries before index i that equal name: for [A, B, A] and i = 2 it returns 1.
        /// </summary>
        private static int CalculateOccurenceInArray(int i, string[] dataFields, string name)
        {
            int returnValue = 0;
            for (int j = 0; j < i; j++)
            {
                if (dataFields[j].Equals(name))
                {
                    returnValue++;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Subscribes so a grid-visibility toggle refreshes GridFilteredDataValues, applies a
        /// hidden state remembered from a config, then registers the axis; Dictionary.Add throws on
        /// a name already present.
        /// </summary>
        private void AddAxisViewModel(AxisViewModel axis)
        {
            axis.PropertyChanged += AxisPropertyChanged;

            if (_knownDisabledAxes.Contains(axis.Name))
            {
                axis.IsShownOnGridView = false;
                // From here on the axis itself holds the hidden state, which Serialize reads back
                // from it.
                _knownDisabledAxes.Remove(axis.Name);
            }
            _dataValues.Add(axis.Name,axis);

        }

        private void AxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsShownOnGridView")
            {
                RaisePropertyChanged("GridFilteredDataValues");
            }
        }


        /// <summary>
        /// Sums the last two half-second counts, shifts the current count to the previous slot and
        /// restarts counting; 4 records then 6 gives 10.
        /// </summary>
        private void RefreshTimerElapsed(object sender, ElapsedEventArgs e)
        {
            EventsPerSecond = _counters[0] + _counters[1];
            _counters[1] = _counters[0];
            _counters[0] = 0;
        }

        /// <summary>
        /// RefreshData(false) re-checks IsPollingEnabled, so a tick landing just after polling is
        /// turned off reads nothing.
        /// </summary>
        private void PollingTimerElapsed(object sender, ElapsedEventArgs e)
        {
            RefreshData(false);
        }

        #endregion


        #region Properties

        public GeneralSensor GeneralSensor { get; private set; }

        /// <summary>
        /// Under WPF, each newly assigned collection is registered for cross-thread
        /// synchronization.
        /// </summary>
        public ObservableCollection<ReadWritePropertyViewModel> ReadWriteProperties
        {
            get { return _readWriteProperties; }
            private set
            {
                _readWriteProperties = value;
                if (IsUnderWpfDispatcher)
                {
                    EnableViewSynchronization();
                }
            }
        }

        public IEnumerable<ReadOnlyPropertyViewModel> ReadOnlyProperties { get; private set; }

        /// <summary>
        /// Raises notices for both lists because the filtered list is derived from this one.
        /// </summary>
        public IEnumerable<AxisViewModel> DataValues
        {
            get { return _dataValuesList; }
            set
            {
                _dataValuesList = value;
                RaisePropertyChanged("DataValues");
                RaisePropertyChanged("GridFilteredDataValues");
            }
        }

        /// <summary>
        /// Recomputed on every read; bindings learn of changes through notices from DataValues and
        /// AxisPropertyChanged.
        /// </summary>
        public IEnumerable<AxisViewModel> GridFilteredDataValues
        {
            get { return DataValues.Where(a => a.IsShownOnGridView); }
        }

        public PlotViewModel PlotViewModel
        {
            get { return _plotViewModel; }
            set
            {
                _plotViewModel = value;
                RaisePropertyChanged("PlotViewModel");
            }
        }

        public string SensorName { get { return GeneralSensor.FriendlyName; } }

        /// <summary>
        /// False while a streaming change task runs.
        /// </summary>
        public bool IsStreamingCanBeChanged { get { return !IsStreamingChangeIsInProgress; } }

        private bool IsStreamingChangeIsInProgress
        {
            get { return _isStreamingChangeIsInProgress; }
            set
            {
                _isStreamingChangeIsInProgress = value;
                RaisePropertyChanged("IsStreamingCanBeChanged");
            }
        }

        /// <summary>
        /// Selecting forces a data read even without polling and starts the 100 ms value timer.
        /// Deselecting stops that timer, so records still arrive and reach the plot but axis values
        /// freeze. Either change updates chart visibility.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                if (value)
                {
                    // Not awaited; the read runs on a background task.
                    RefreshData(true);
                }
                PlotViewModel.IsChartVisible = IsChartVisible;
                _refreshValuesTimer.Enabled = _isSelected;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Turning polling on adds the interval property synchronously on the UI context, starts
        /// the timer and reads sensor status. Turning it off stops the timer and posts the removal,
        /// which completes later.
        /// </summary>
        public bool IsPollingEnabled
        {
            get { return _isPollingEnabled; }
            set
            {
                if (_isPollingEnabled == value)
                {
                    return;
                }
                _isPollingEnabled = value;
                if (_isPollingEnabled)
                {

                    GlobalSynchronizationContext.InterfaceSynchronizationContext.Send((o) =>
                    {
                        ReadWriteProperties.Add(_intervalPropertyViewModel);
                    }, null);


                    _pollingTimer.Start();
                    SensorState = _api.GetSensorStatus(GeneralSensor);
                }
                else
                {
                    _pollingTimer.Stop();
                    GlobalSynchronizationContext.InterfaceSynchronizationContext.Post((o) =>
                    {
                        ReadWriteProperties.Remove(_intervalPropertyViewModel);
                    }, null);

                }
                RaisePropertyChanged("IsPollingEnabled");
            }
        }

        /// <summary>
        /// The setter returns before the change happens; the getter shows the new value only once
        /// the background task sets it.
        /// </summary>
        public bool IsStreamingEnabled
        {
            get { return _isStreamingEnabled; }
            set
            {
                SetSensorStreamingEnablement(value);
            }
        }

        /// <summary>
        /// Inside the lock, the flag is set and announced before the API call. If the call throws,
        /// the flag is reverted and the exception swallowed. The finally block announces the
        /// current value and releases the lock, including on the early return when nothing changed.
        /// </summary>
        private void SetSensorStreamingEnablement(bool value)
        {
             Task.Factory.StartNew(() =>
             {
                
                    // Placed before the try block so the finally block's Exit runs only after a
                    // successful TryEnter.
                    if (!Monitor.TryEnter(_streamingLock))
                    {
                        return;
                    }
                    
                    IsStreamingChangeIsInProgress = true;
                    try
                    {
                        if (_isStreamingEnabled == value)
                        {
                            return;
                        }

                        _isStreamingEnabled = value;
                        RaisePropertyChanged("IsStreamingEnabled");
                        if (value)
                        {
                            _api.StartSensorStreaming(GeneralSensor);
                            SensorState = _api.GetSensorStatus(GeneralSensor);
                        }
                        else
                        {
                            _api.StopSensorStreaming(GeneralSensor);
                        }
                    }
                    catch (Excp)
                    {
                        _isStreamingEnabled = !value;
                    }
                    finally
                    {
                        RaisePropertyChanged("IsStreamingEnabled");
                        IsStreamingChangeIsInProgress = false;
                        Monitor.Exit(_streamingLock);
                    }
             });
        }


        /// <summary>
        /// Counts the record for events per second, keeps it as the pending record for the next
        /// value tick, and passes it straight to the plot.
        /// </summary>
        public void SensorDataUpdated(SensorRecord sensorRecord)
        {
            _counters[0]++;
            _sensorRecordToUpdate = sensorRecord;
            PlotViewModel.SensorDataUpdated(sensorRecord);
        }

        public int EventsPerSecond
        {
            get { return _eventsPerSecond; }
            set
            {
                _eventsPerSecond = value;
                RaisePropertyChanged("EventsPerSecond");
            }
        }


        public SensorState? SensorState
        {
            get { return _sensorState; }
            set
            {
                _sensorState = value;
                RaisePropertyChanged("SensorState");
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public AsyncRelayCommand RefreshCommand
        {
            get
            {
                return _refreshCommand ??
                       (_refreshCommand = new AsyncRelayCommand(Refresh));
            }
        }

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ??
                       (_minimizeCommand = new RelayCommand(o =>
                       {
                           IsSelected = false;
                       }));
            }
        }

        private bool _isChartExpanded;

        /// <summary>
        /// The chart is visible only when the sensor is both selected and expanded; this setter and
        /// IsSelected each push that combined value to the plot.
        /// </summary>
        public bool IsChartExpanded
        {
            get
            {
                return _isChartExpanded;
            }
            set
            {
                if (_isChartExpanded == value)
                {
                    return;
                }
                _isChartExpanded = value;
                PlotViewModel.IsChartVisible = IsChartVisible;
                RaisePropertyChanged("IsChartExpanded");
            }
        }

        private bool IsChartVisible
        {
            get { return IsSelected && IsChartExpanded; }
        }

        public RelayCommand PopupCommand
        {
            get
            {
                return _popupCommand ??
                       (_popupCommand = new RelayCommand(o =>
                       {
                           IsWritePropertyPopupOpened = true;
                       }));
            }
        }

        private bool _isWritePropertyPopupOpened;

        public bool IsWritePropertyPopupOpened
        {
            get
            {
                return _isWritePropertyPopupOpened;
            }

            set
            {
                _isWritePropertyPopupOpened = value;
                RaisePropertyChanged("IsWritePropertyPopupOpened");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads sensor data on a thread-pool task; forcePoll reads even with polling off. A call
        /// that finds a read in progress returns at once, so a caller awaiting it gets no read of
        /// its own. When a read fails during polling, polling is switched off and " Polling
        /// stopped." is added to the message before ErrorEvent fires.
        /// </summary>
        private Task RefreshData(bool forcePoll)
        {
             return Task.Run(() =>
             {
                 if (!Monitor.TryEnter(_pollingLock))
                 {
                     return;
                 }
                 try
                 {
                     if (!forcePoll && !IsPollingEnabled)
                     {
                         return;
                     }
                     _api.UpdateSensorData(GeneralSensor);
                 }
                 catch (Excp ex)
                 {
                     if (IsPollingEnabled)
                     {
                         IsPollingEnabled = false;
                         ex = new Excp(ex.Message + " Polling stopped.", ex);
                     }
                     if (ErrorEvent != null)
                     {

                         ErrorEvent(this, new ExceptionEventArgs(ex, GeneralSensor, "Read data"));
                     }
                 }
                 finally
                 {
                     Monitor.Exit(_pollingLock);
                 }
             });
        }

        /// <summary>
        /// Forced read, then sensor status, then each read-write property's Refresh unless the
        /// parameter is OnlyData; a null or non-enum parameter means a full refresh. One failing
        /// property raises ErrorEvent, and the loop continues.
        /// </summary>
        private async Task Refresh(object obj)
        {
            await RefreshData(true).ConfigureAwait(false);
            SensorState = _api.GetSensorStatus(GeneralSensor);
            SensorRefreshType refreshType = obj as SensorRefreshType? ?? SensorRefreshType.DataAndReadWriteProperties;
            
            if (refreshType.Equals(SensorRefreshType.DataAndReadWriteProperties))
            {
                foreach (ReadWritePropertyViewModel p in ReadWriteProperties)
                {
                    try
                    {
                        p.Refresh();
                    }
                    catch (Excp ex)
                    {
                        if (ErrorEvent != null)
                            ErrorEvent(this, new ExceptionEventArgs(ex, GeneralSensor, "Refresh property" + p.PropertyType) );
                    }
                }
            }
        }

        #endregion


        #region Config
        /// <summary>
        /// The interval property's config is added by Union, so it is saved even when polling is
        /// off. Disabled axes combine the axes hidden now with names still pending from the last
        /// loaded config.
        /// </summary>
        public Config Serialize()
        {
            return new SensorConfig
            {
                IsPolling = IsPollingEnabled,
                IsSelected = IsSelected,
                IsStreaming = IsStreamingEnabled,
                UniqueId = GeneralSensor.UniqueID,
                Name = GeneralSensor.FriendlyName,
                Properties = ReadWriteProperties.Select(rw => rw.Serialize()).Union(new[] { _intervalPropertyViewModel.Serialize() }).Cast<PropertyConfig>().ToList(),
                DisabledAxes = DataValues.Where(a => !a.IsShownOnGridView).Select(a => a.Name).Union(_knownDisabledAxes).ToList(),
                Luid = GeneralSensor.LocalLUID,
                Plot = (PlotConfig) PlotViewModel.Serialize()
            };
        }



        /// <summary>
        /// Ignores configs that are not SensorConfig. Property values are applied before selection,
        /// polling and streaming are switched on.
        /// </summary>
        public void Deserialize(Config config)
        {
            var deserializeConfig = config as SensorConfig;
            if (deserializeConfig == null)
            {
                return;
            }

            foreach (PropertyConfig propertyConfig in deserializeConfig.Properties)
            {
                ReadWritePropertyViewModel propertyToDeserialize = ReadWriteProperties.FirstOrDefault(prop => prop.PropertyType == propertyConfig.PropertyType);
                if (propertyToDeserialize != null)
                {
                    propertyToDeserialize.Deserialize(propertyConfig);
                }
            }

            // Looked up separately because the interval property is absent from
            // ReadWriteProperties while polling is off; FirstOrDefault passes null when no config
            // matches.
            _intervalPropertyViewModel.Deserialize(deserializeConfig.Properties.FirstOrDefault(prop => prop.PropertyType == _intervalPropertyViewModel.PropertyType));

            IsSelected = deserializeConfig.IsSelected;

            IsPollingEnabled = deserializeConfig.IsPolling;

            // Completes on a background task after this call returns.
            IsStreamingEnabled = deserializeConfig.IsStreaming;

            // Every existing axis is shown again, then each listed name is hidden if its axis
            // exists, or kept for when that axis first appears.
            _knownDisabledAxes.Clear();

            foreach (var axisViewModel in DataValues)
            {
                axisViewModel.IsShownOnGridView = true;
            }

            foreach (var name in deserializeConfig.DisabledAxes)
            {
                AxisViewModel axisVm;
                if (_dataValues.TryGetValue(name, out axisVm))
                {
                    axisVm.IsShownOnGridView = false;
                }
                else
                {
                    _knownDisabledAxes.Add(name);
                } 
            }

            PlotViewModel.Deserialize(deserializeConfig.Plot);
           
        }

        #endregion

        /// <summary>
        /// Turns selection, polling and streaming off through their setters so their stop steps
        /// run, then disposes the counter timer, polling timer and plot; the streaming stop may
        /// finish after this returns.
        /// </summary>
        public void Dispose()
        {
            IsSelected = false;
            IsPollingEnabled = false;
            IsStreamingEnabled = false;
            _refreshCounterTimer.Dispose();
            _pollingTimer.Dispose();
            _refreshCounterTimer.Dispose();
            PlotViewModel.Dispose();
        }

    }
}
