/*
 * Bindable on/off flag for one named activity that converts to and from a SingleActivityConfig.
 * SubscribeActivityPropertyViewModel holds a set of these, serializes each into its ActivityConfig
 * and matches saved entries back by Name.
 */
using WpfResources.Utils;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// ViewModel for just one of the newly supported activities of the accelerometer 2.0,
    /// e.g. "Jogging" or "Go to the Fitness".
    /// </summary>
    public class ObservableActivityProperty : BaseViewModel, ISerializable
    {
        private bool _value;
        public ObservableActivityProperty(string displayName, bool value)
        {
            Name = displayName;
            // Writes the field directly, so construction raises no change notification.
            _value = value;
        }
        public bool Value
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
            // PropertyType is left unset; the enclosing ActivityConfig carries it.
            return new SingleActivityConfig() { Name = Name, Value = Value };
        }

        public void Deserialize(Config propertyConfig)
        {
            SingleActivityConfig activityConfig = propertyConfig as SingleActivityConfig;
            if (activityConfig == null)
            {
                return;
            }
            Name = activityConfig.Name;
            // Skips the assignment when the value is unchanged, so no redundant Value notification
            // fires; a config of another type was already ignored above.
            if (Value.Equals(activityConfig.Value))
            {
                return;
            }
            Value = activityConfig.Value;
        }

        #endregion
    }
}
