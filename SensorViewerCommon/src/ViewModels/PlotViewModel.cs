/*
 * Buffers incoming sensor records and, on a two-second timer, moves them into one line series per
 * data field for an OxyPlot chart. A second timer prunes old values from every line at an interval
 * picked per instance. SensorDataUpdated only appends under a lock; the update timer's handler
 * takes the whole buffer under the same lock before plotting. When a batch's field count differs
 * from the current number of lines, the lines are rebuilt and named from the first record's
 * metadata. Hidden line names are kept in a set that outlives rebuilds and is saved and restored
 * through Serialize and Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using PelteRex.CommonResources;
using OxyPlot;
using OxyPlot.Axes;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Interfaces;
using Timer = System.Timers.Timer;
using WpfResources.Utils;

namespace SensorViewer.Common.ViewModels
{
    public class PlotViewModel : BaseViewModel, IDisposable, ISerializable
    {
        private const int UPDATE_INTERVAL_IN_MS = 2000;
        private const int DEFAULT_TIMESPAN_FOR_CHART = 20;
        /// <summary>
        /// Seeded from the clock's ticks and shared by all instances, it supplies each instance's
        /// pruning offset.
        /// </summary>
        private static readonly Random _randDelta = new Random((int)DateTime.Now.Ticks);

        /// <summary>
        /// Records received since the last update tick; read and cleared only while holding
        /// _newDataLock.
        /// </summary>
        private readonly List<SensorRecord> _dataToAdd = new List<SensorRecord>();
        private readonly object _newDataLock = new object();

        private ObservableCollection<LineViewModel> _listOfData;
        private readonly Timer _updateTimer;
        private readonly Timer _removeChartDataTimer;
        private double _minimum;
        private int _timeSpan = DEFAULT_TIMESPAN_FOR_CHART;
        public event EventHandler<System.EventArgs> ResetChartEvaluation;

        /// <summary>
        /// Names of lines the user hid. The set outlives rebuilds of ListOfData, so a recreated
        /// line with a remembered name starts hidden. Being a set, it ignores duplicate names.
        /// </summary>
        private readonly ISet<string> _knownDisabledAxesInChart = new SortedSet<string>();

        public PlotViewModel()
        {
            ListOfData = new ObservableCollection<LineViewModel>();
            IsChartVisible = false;
            _updateTimer = new Timer
            {
                Interval = UPDATE_INTERVAL_IN_MS
            };

            _updateTimer.Elapsed += TimerElapsed;
            _updateTimer.Start();

            // Next(0, 30) returns 0 to 29, so the prune interval is 45 to 74 seconds. An offset of
            // 12 gives 57 s, which is 57000 ms.
            int chartTimerOffset = _randDelta.Next(0, 30);
            _removeChartDataTimer = new Timer(new TimeSpan(0, 0, 45 + chartTimerOffset).TotalMilliseconds);
            _removeChartDataTimer.Elapsed += RemoveChartDataTimerOnElapsed;
            _removeChartDataTimer.Enabled = true;
            _removeChartDataTimer.Start();
        }

        private void RemoveChartDataTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            RemoveOldValues();
        }

        public ObservableCollection<LineViewModel> ListOfData
        {
            get { return _listOfData; }
            set
            {
                _listOfData = value;
                RaisePropertyChanged("ListOfData");
            }
        }

        public double Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                RaisePropertyChanged("Minimum");
            }
        }

        /// <summary>
        /// Passed to each line's AddRange and RemoveOldValues. Setting it raises no change
        /// notification.
        /// </summary>
        public bool IsChartVisible { get; set; }

        public int TimeSpan
        {
            get { return _timeSpan; }
            set
            {
                _timeSpan = value;
                RaisePropertyChanged("TimeSpan");
                RaisePropertyChanged("TimeSpanString");
                // Changing the window also asks listeners to re-evaluate the chart.
                OnResetChartEvaluation();
            }
        }

        public string TimeSpanString
        {
            // TimeSpan is in seconds and is shown as minutes:seconds. For example, 125 gives
            // "2:05" and 59 gives "0:59".
            get { return string.Format("{0:0}:{1:00}", _timeSpan/60, _timeSpan % 60); }
        }

        public void SensorDataUpdated(SensorRecord sensorRecord)
        {
            lock (_newDataLock)
            {
                _dataToAdd.Add(sensorRecord);
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The count is read without the lock as a quick exit. Records that arrive just after
            // are picked up on the next tick.
            if (_dataToAdd.Count == 0)
                return;

            var tempList = new List<SensorRecord>();
            // The buffer is copied and cleared under the lock. New records then go into an empty
            // buffer while this batch is plotted outside the lock.
            lock (_newDataLock)
            {
                tempList = new List<SensorRecord>(_dataToAdd);
                _dataToAdd.Clear();
            }

            // Only the first record's Data is checked. If it is null, the batch has already been
            // removed from the buffer and is not plotted.
            if (tempList.First().Data == null)
                return;

            // On the first batch ListOfData is empty. A record with 3 fields therefore creates 3
            // lines before any points are added.
            if (ListOfData.Count != tempList.First().Data.Length)
            {
                CreateNewListOfData(tempList);
            }

            AddRangeOfDataToPlot(tempList);
        }

        private void RemoveOldValues()
        {
            foreach (var line in ListOfData)
            {
                line.RemoveOldValues(IsChartVisible);
            }
        }

        private void AddRangeOfDataToPlot(List<SensorRecord> tempList)
        {
            var points = new List<DataPoint>[ListOfData.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new List<DataPoint>();
            }

            // Chosen from the last record only: when its TimeStamp is set (not MinValue), the
            // sensor's time is used for every row; otherwise SystemTimeStamp is used.
            bool isSensorTimeStampOld = !tempList.Last().TimeStamp.Equals(DateTime.MinValue);
           // Left edge of the time axis: the last record's time minus TimeSpan seconds. A last
           // record at 12:00:30 with a span of 20 gives 12:00:10, converted to OxyPlot's double
           // form.
           Minimum = DateTimeAxis.ToDouble(
               (isSensorTimeStampOld ? tempList.Last().TimeStamp : tempList.Last().SystemTimeStamp) - System.TimeSpan.FromSeconds(TimeSpan));

            foreach (var row in tempList)
            {
                for (int i = 0; i < ListOfData.Count; i++)
                {
                    // Each row's Data must hold at least as many values as there are lines, since
                    // value i goes to line i.
                    points[i].Add(new DataPoint(DateTimeAxis.ToDouble(isSensorTimeStampOld ? row.TimeStamp : row.SystemTimeStamp), row.Data[i]));
                }
            }

            for (int i = 0; i < ListOfData.Count; i++)
            {
                // Each line gets one AddRange call per tick instead of one call per point.
                ListOfData[i].AddRange(points[i], IsChartVisible);
            }
        }

        private void CreateNewListOfData(List<SensorRecord> tempList)
        {
            ListOfData = new ObservableCollection<LineViewModel>();

            var newlist = new ObservableCollection<LineViewModel>();

            for (int i = 0; i < tempList.First().Data.Length; i++)
            {
                // Line names come from the first metadata entry of the first record, indexed by
                // field position.
                var name = tempList.First().Metadata.First().DataFields[i];
                var lvm = new LineViewModel
                {
                    LineName = name
                };

                // Hidden state is re-applied from the remembered set before the handler is
                // attached, so this assignment does not alter the set.
                if (_knownDisabledAxesInChart.Contains(lvm.LineName))
                {
                    lvm.IsVisible = false;
                }

                lvm.PropertyChanged += LinevmPropertyChanged;

                newlist.Add(lvm);
            }

            ListOfData = newlist;
        }


        /// <summary>
        /// Keeps _knownDisabledAxesInChart in step with each line's IsVisible. Any visibility
        /// change also raises ResetChartEvaluation.
        /// </summary>
        private void LinevmPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsVisible":
                {
                    OnResetChartEvaluation();

                    var changeItem = (LineViewModel) sender;
                    if (changeItem.IsVisible)
                    {
                        _knownDisabledAxesInChart.Remove(changeItem.LineName);
                    }
                    else
                    {
                        _knownDisabledAxesInChart.Add(changeItem.LineName);
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// Stops both timers; records still in the buffer are not plotted.
        /// </summary>
        public void Dispose()
        {
            _updateTimer.Dispose();
            _removeChartDataTimer.Dispose();
        }

        private void OnResetChartEvaluation()
        {
            var handler = ResetChartEvaluation;
            if (handler != null) handler(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Only the names of hidden axes are saved.
        /// </summary>
        public Config Serialize()
        {
            var config = new PlotConfig();

            config.DisabledAxesInChart = _knownDisabledAxesInChart.ToList();
            
            return config;
         }

        public void Deserialize(Config config)
        {
            // A null config, or one that is not a PlotConfig, leaves the current state unchanged.
            var plotConfig = config as PlotConfig ;
            
            if (plotConfig==null)
            {
                return;
            }

            // Showing every line fires the handler, which removes names from the set. That happens
            // before the set is cleared and refilled, so those removals have no lasting effect.
            foreach (var line in ListOfData)
            {
                line.IsVisible = true;
            }
            _knownDisabledAxesInChart.Clear();
            // Names with no current line are kept too. They take effect when a later rebuild
            // creates a line with that name.
            _knownDisabledAxesInChart.UnionWith(plotConfig.DisabledAxesInChart);
            foreach (var line in ListOfData)
            {
                // Hiding a line fires the handler again, which re-adds a name the set already
                // holds.
                line.IsVisible = !_knownDisabledAxesInChart.Contains(line.LineName);
            }
         }
    }
}
