/*
 * Holds the points of one chart line and keeps five minutes of history. While the chart is hidden,
 * new points collect in _hiddenData; once it is visible, the backlog and the new points are
 * appended to VisibleData on the WPF dispatcher. RemoveOldValues trims both collections against
 * the current high-precision local time, reading each point's X as an OxyPlot DateTimeAxis value.
 * _dataLock guards _hiddenData, and VisibleData is changed only in dispatcher callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using OxyPlot;
using OxyPlot.Axes;
using WpfResources.Utils;
using SensorViewer.Common.Utils;

namespace SensorViewer.Common.ViewModels
{
    public class LineViewModel : BaseViewModel
    {
        private readonly TimeSpan _historyTime = new TimeSpan(0, 5, 0);
        private readonly object _dataLock = new object();
        private readonly ObservableRangeCollection<DataPoint> _hiddenData;
        private bool _isVisible;

        public string LineName { get; set; }
        public LineViewModel()
        {
            _hiddenData = new ObservableRangeCollection<DataPoint>();
            VisibleData = new ObservableRangeCollection<DataPoint>();
            IsVisible = true;
        }

        public ObservableRangeCollection<DataPoint> VisibleData { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        public void AddRange(List<DataPoint> dataPoint, bool isChartVisible)
        {
            lock (_dataLock)
            {
                if (dataPoint == null || dataPoint.Count == 0)
                {
                    return;
                }
                if (!isChartVisible)
                {
                    _hiddenData.AddRange(dataPoint);
                    return;
                }
                // The backlog is copied before clearing because the dispatcher callback runs
                // later; the copy is added first to keep time order.
                var tempData = new List<DataPoint>(_hiddenData);
                _hiddenData.Clear();
                // When there is no WPF application, neither the backlog nor the new points are
                // added to VisibleData.
                if (Application.Current != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                                                                                                        {
                                                                                                            if (tempData.Count > 0)
                                                                                                            {
                                                                                                                VisibleData.AddRange(
                                                                                                                    tempData);
                                                                                                            }
                                                                                                            VisibleData.AddRange(dataPoint);
                                                                                                        });
                }
            }
        }

        public void RemoveOldValues(bool isChartVisible)
        {
            lock (_dataLock)
            {
                RemoveOldElements(_hiddenData);
                if (!isChartVisible || VisibleData == null || VisibleData.Count == 0)
                {
                    return;
                }
                if (Application.Current != null)
                {
                    // VisibleData is trimmed on the dispatcher thread, after any appends queued
                    // earlier at the same priority.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                                                                                                       RemoveOldElements(VisibleData));
                }
            }
        }

        private void RemoveOldElements(ObservableRangeCollection<DataPoint> list)
        {
            // The index is a count of old points only when points are in ascending X. For example,
            // with the cutoff at 12:00, points at 11:58, 11:59 and 12:01 give index 2, and the
            // first two are removed.
            var firstLargeElementIndex = Array.FindIndex(list.ToArray(),
                                                         e =>
                                                         e.X >
                                                         DateTimeAxis.ToDouble(
                                                             SensorViewerCommonUtils.GetHighPrecisionLocalTime() - _historyTime));
            // An index of 0 means no point is old. An index of -1 means no point is newer than the
            // cutoff, so an empty list, or one where every point has aged out, is left as it is.
            if (firstLargeElementIndex > 0)
            {
                list.RemoveFirstElements(firstLargeElementIndex);
            }
        }
    }
}
