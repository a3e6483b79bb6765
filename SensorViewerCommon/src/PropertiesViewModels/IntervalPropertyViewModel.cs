/*
 * Report-interval view model that drives a local timer instead of the sensor API. It passes a null
 * API and sensor to the base and keeps its interval in its own field.
 */
using System;
using System.Timers;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// This class is a reportInterval property view model.
    /// </summary>
    public class IntervalPropertyViewModel : UintPropertyViewModel
    {
        const uint MIN_INTERVAL = 15;

        public IntervalPropertyViewModel(ReadWriteSensorProperty property, uint value, Timer timer, Exception ex = null)
            : base(property, value, null /*sensorApi*/, null /*sensor*/, ex)
        {
            _timer = timer;
            // Goes through the setter so the timer starts with the clamped interval; for example,
            // 5 becomes 15.
            Value = value;

        }

        #region command properties

        private uint _value;
        private readonly Timer _timer;

        /// <summary>
        /// Replaces the base setter, so no TrySetProperty call reaches the sensor, and the value,
        /// raised to at least MIN_INTERVAL, goes straight to the timer.
        /// </summary>
        public sealed override uint Value
        {
            set
            {
                uint newInterval = Math.Max(value, MIN_INTERVAL);
                _timer.Interval = _value = newInterval;
                RaisePropertyChanged("Value");
            }
            get { return _value; }
        }

        #endregion

        public override void Refresh()
        {
            //interval is not handled in this model       
        }
    }
}
