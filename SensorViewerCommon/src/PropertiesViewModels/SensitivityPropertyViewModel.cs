/*
 * Edits a sensor's sensitivity, a list of named numeric values, through the IEditableObject
 * pattern. BeginEdit snapshots the numbers, EndEdit writes the whole list to the sensor through
 * TrySetProperty only if some number changed, and CancelEdit puts the snapshot back. Deserialize
 * applies a saved SensitivityConfig inside such an edit, and Serialize builds one from the current
 * values.
 */
namespace SensorViewer.Common.PropertiesViewModels
{
    using PelteRex.CommonResources;
    using SensorViewer.Common.Configs;
    using SensorViewer.Common.Enums;
    using SensorViewer.Common.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class SensitivityPropertyViewModel : ReadWritePropertyViewModel, IEditableObject
    {                
        private IEnumerable<ObservableSensitivityProperty> _values;
        /// <summary>
        /// Snapshot of each value in Values order; null means no edit is open.
        /// </summary>
        private double[] _valueCopy;
        
        public IEnumerable<ObservableSensitivityProperty> Values
        {
            get { return _values; }
            set 
            { 
                _values = value; 
                RaisePropertyChanged("Values");
                RaisePropertyChanged("ValueAsString");
            }
        }

        public SensitivityPropertyViewModel(IEnumerable<ObservableSensitivityProperty> values, ISensorsApi api, GeneralSensor sensor, Exception ex = null)
            :base(ReadWriteSensorProperty.Sensitivity, api, sensor, ex)
        {
            _values = values;

        }

        public override string ValueAsString
        {
            get
            {
                // One "Name: value" line per entry with numbers in invariant culture, e.g. X at
                // 0.5 and Y at 2 give "X: 0.5" and "Y: 2" on two lines.
                return string.Join(Environment.NewLine, Values.Select(v => v.Name + ": " + v.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }
        }

        public override void Refresh()
        {
            object objectProperty;
            if (TryGetProperty(out objectProperty))
            {
                Values = objectProperty as IEnumerable<ObservableSensitivityProperty>;
            }
        }

        public override Config Serialize()
        {
            var config = new SensitivityConfig()
            {
                PropertyType = PropertyType,
                SingleSensitivities = new List<SingleSensitivityConfig>()
            };
            foreach (var singleSensitivity in this.Values)
            {
                config.SingleSensitivities.Add((SingleSensitivityConfig)singleSensitivity.Serialize());
            }
            return config;
        }

        public override void Deserialize(Config propertyConfig)
        {
            var sensitivityConfig = propertyConfig as SensitivityConfig;
            if (sensitivityConfig == null)
            {
                return;
            }
            // Wrapping the loop in an edit means the sensor is written once, and only if a number
            // changed; if an edit is already open, its older snapshot is kept and this EndEdit
            // closes it.
            this.BeginEdit();
            // Entries are matched by name; config names with no matching value are skipped, and
            // values absent from the config keep their current number.
            foreach (var singleSensitivityConfig in sensitivityConfig.SingleSensitivities)
            {
                var observableSensitivityProperty = this.Values.FirstOrDefault(a => a.Name == singleSensitivityConfig.Name);
                if(observableSensitivityProperty != null)
                {
                    observableSensitivityProperty.Deserialize(singleSensitivityConfig);
                }
            }
            this.EndEdit();
            RaisePropertyChanged("ValueAsString");
        }

        public void BeginEdit()
        {
            // A second BeginEdit while an edit is open keeps the first snapshot.
            if (_valueCopy == null)
            {
                _valueCopy = Values.Select(v => v.Value).ToArray();
            }
        }

        public void EndEdit()
        {
            if (_valueCopy == null)
            {
                return;
            }

            
            // Compares position by position, so the order of Values must not change during the
            // edit.
            if (Values.Select(v => v.Value).SequenceEqual(_valueCopy))
            {
                // nothing changed
            }
            else
            {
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

            // Zip pairs each value with its snapshot by position and stops at the shorter
            // sequence.
            foreach (var property in Values.Zip(_valueCopy, (property, oldVal) => new {property, oldVal}))
            {
                property.property.Value = property.oldVal;
            }

            _valueCopy = null;
        }
    }
}
