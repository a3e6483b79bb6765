/*
 * Holds one named reading for display, with optional units. Value and IsShownOnGridView raise
 * change notifications when set. Name and Units are fixed once constructed, and NameWithUnits
 * combines them into a label.
 */
using PelteRex;
using PelteRex.CommonResources;
using WpfResources.Utils;

namespace SensorViewer.Common.ViewModels
{
    public class AxisViewModel : BaseViewModel
    {
        private string _value;
        /// <summary>
        /// Each axis starts out shown on the grid view until a caller clears this flag.
        /// </summary>
        private bool _isShownOnGridView = true;

        public AxisViewModel(string name, string value, string units = null)
        {
            Name = name;
            Value = value;
            Units = units;
        }

        public string Name { get; private set; }

        private string Units { get; set; }

        public string NameWithUnits
        {
            get
            {
                // Units "C" on name "Temp" gives "Temp [C]". Null or empty units give just the
                // name, with no empty brackets.
                var unitsString = Units.IsNullOrEmpty() ? string.Empty : " [" + Units + "]";
                return Name + unitsString;
            }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        public bool IsShownOnGridView
        {
            get { return _isShownOnGridView; }
            set
            {
                _isShownOnGridView = value;
                RaisePropertyChanged("IsShownOnGridView");
            }
        }
    }
}
