/*
 * Bindable named double for one sensitivity entry that converts to and from a
 * SingleSensitivityConfig. PropertyViewModelHelper builds these from the sensor's sensitivity
 * values and stores -1 for any field whose read did not succeed.
 */
using PelteRex.CommonResources;
using WpfResources.Utils;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    public class ObservableSensitivityProperty : BaseViewModel, ISerializable
    {
        private double _value;
        public ObservableSensitivityProperty(string displayName, double value)
        {
            Name = displayName;
            _value = value;
        }
        public double Value
        {
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
            get { return _value; }
        }

        public string Name { get; set; }

        #region ISerializable

        public Config Serialize()
        {
            return new SingleSensitivityConfig(){Name = Name,Value = Value};
        }

        public void Deserialize(Config propertyConfig)
        {
            SingleSensitivityConfig sensitivityConfig = propertyConfig as SingleSensitivityConfig;
            if (sensitivityConfig == null)
            {
                return;
            }
            Name = sensitivityConfig.Name;
            // The double comparison is exact, so a saved value that differs only by rounding still
            // goes through the setter and raises a notification.
            if (Value.Equals(sensitivityConfig.Value))
            {
                return;
            }
            Value = sensitivityConfig.Value;
        }

        #endregion       
    }
}
