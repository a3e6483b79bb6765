/*
 * Editable list of activity subscriptions that writes to the sensor in batches through
 * IEditableObject. BeginEdit snapshots every flag, EndEdit sends the whole Values list to the API
 * only if some flag changed, and CancelEdit restores the snapshot. Deserialize wraps its per-name
 * updates in the same pair, so a loaded config causes at most one write. Refresh replaces Values
 * with the collection the API returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using PelteRex.CommonResources;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// ViewModel for the newly supported activities of the accelerometer 2.0,
    /// e.g. "Walking", "Jogging" or "Go to the Fitness".   
    /// </summary>
    public class SubscribeActivityPropertyViewModel : ReadWritePropertyViewModel,
        IEditableObject
    {
        private IEnumerable<ObservableActivityProperty> _values;
        /// <summary>
        /// Snapshot of the activity flags taken by BeginEdit, in Values order; null means no edit
        /// is open.
        /// </summary>
        private bool[] _valueCopy;

        public IEnumerable<ObservableActivityProperty> Values
        {
            get
            {
                return _values;
            }
            set
            {
                _values = value;
                RaisePropertyChanged("Values");
                RaisePropertyChanged("ValueAsString");
            }
        }

        public SubscribeActivityPropertyViewModel(IEnumerable<ObservableActivityProperty> values, ISensorsApi api, GeneralSensor sensor, Exception ex = null)
            : base(ReadWriteSensorProperty.SubscribedActivities, api, sensor, ex)
        {
            _values = values;
        }

        public override string ValueAsString
        {
            get
            {
                // Produces one line per activity, for example "Walking: True".
                return String.Join(
                    Environment.NewLine,
                    Values.Select(v => v.Name + ": " + v.Value.ToString(CultureInfo.InvariantCulture)));
            }
        }

        public override void Refresh()
        {
            object value;
            if (TryGetProperty(out value))
            {
                // The returned object replaces the whole collection, and a value of another type
                // becomes null through the as cast.
                Values = value as IEnumerable<ObservableActivityProperty>;
            }
        }

        public void BeginEdit()
        {
            // A second BeginEdit during an open edit keeps the first snapshot, so the original
            // values are not lost.
            if (_valueCopy == null)
            {
                _valueCopy = (Values.Select(v => v.Value)).ToArray();
            }
        }

        public void EndEdit()
        {
            if (_valueCopy == null)
            {
                return;
            }

            // Compares the flags in order; for example, a snapshot of [true,false] against a
            // current [true,true] differs, so the list is sent.
            if (!_valueCopy.SequenceEqual(Values.Select(v => v.Value)))
            {
                // TrySetProperty only logs a failure, and the snapshot is cleared either way.
                TrySetProperty(Values);
            }

            _valueCopy = null;
        }

        public void CancelEdit()
        {
            if (_valueCopy == null)
            {
                return;
            }

            // Zip pairs activities with the snapshot by position.
            foreach (var b in Values.Zip(_valueCopy, (property, oldVal) => new { property, oldVal }))
            {
                b.property.Value = b.oldVal;
            }

            _valueCopy = null;
        }

        public override Config Serialize()
        {
            var activityConfig = new ActivityConfig() { PropertyType = PropertyType };
            activityConfig.SingleActivity = new List<SingleActivityConfig>();

            foreach (var property in Values)
            {
                activityConfig.SingleActivity.Add((SingleActivityConfig)property.Serialize());
            }

            return activityConfig;
        }

        public override void Deserialize(Config propertyConfig)
        {
            ActivityConfig activityConfig = propertyConfig as ActivityConfig;

            if (activityConfig == null)
            {
                return;
            }

            // Activities not named in the config keep their values.
            BeginEdit();
            foreach (var singleActivityConfig in activityConfig.SingleActivity)
            {
                // Matching is by Name, the first activity with that name wins, and saved names
                // with no match are skipped.
                var propertyToDeserialize = Values.FirstOrDefault(a => a.Name == singleActivityConfig.Name);
                if (propertyToDeserialize != null)
                {
                    propertyToDeserialize.Deserialize(singleActivityConfig);
                }
            }
            EndEdit();
            // Raised explicitly because changing individual activity flags does not notify through
            // this view model.
            RaisePropertyChanged("ValueAsString");
        }
    }

   
}
