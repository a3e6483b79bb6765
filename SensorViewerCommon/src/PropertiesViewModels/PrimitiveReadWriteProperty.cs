using System;
using System.Globalization;
using System.Threading;
using PelteRex.CommonResources;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Exceptions;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// This is the basic class for getting and setting primitive sensor data (string,double,uint...).
    /// </summary>
    public abstract class PrimitiveReadWriteProperty<T> : ReadWritePropertyViewModel
    {
        /// <summary>
        /// Holds the last value that was read or written successfully.
        /// </summary>
        private T _value;

        protected PrimitiveReadWriteProperty(ReadWriteSensorProperty property, T value, ISensorsApi api, GeneralSensor sensor, Exception ex = null) :
            base(property, api, sensor, ex)
        {
            _value = value;           
        }

        public virtual T Value
        {
            set
            {
                // The field changes only when the sensor accepted the value, but notification is
                // raised anyway, so a bound view falls back to the old value after a failed write.
                if (TrySetProperty(value))
                    _value = value;
                RaisePropertyChanged("Value");
                RaisePropertyChanged("ValueAsString");
            }
            get { return _value; }
        }

        public override string ValueAsString
        {
            get
            {
                // using invariant sets the decimal point to "." (otherwise it depends on the OS/selected language
                var defaultCulture = Thread.CurrentThread.CurrentCulture;
                // Switching the thread culture also affects other code that runs on this thread
                // until it is restored, and an exception from ToString would skip the restore.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                // The null test only matters for reference types like string; value types are
                // never null.
                string result = _value == null ? "UNKNOWN" : Value.ToString();
                Thread.CurrentThread.CurrentCulture = defaultCulture;
                return result;
            }
        }

        #region Serialization

        public override Config Serialize()
        {
            return new PrimitivePropertyConfig<T> { PropertyType = PropertyType, Value = this.Value };
        }

        public override void Deserialize(Config config)
        {
            var propertyConfig = config as PrimitivePropertyConfig<T>;

            if (propertyConfig == null)
            {
                return;
            }

            // Skips the write when nothing changed. For a string T, a null current Value throws
            // here.
            if (Value.Equals(propertyConfig.Value))
            {
                return;
            }
            Value = propertyConfig.Value;
        }

        #endregion

        public override void Refresh()
        {
            object result;
            if (!TryGetProperty(out result))
            {
                return;
            }
            // When the API returns a boxed type other than T, for example a float for a double
            // property, the value is converted to T.
            _value = result is T ? (T) result : (T) Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
            RaisePropertyChanged("Value");
            RaisePropertyChanged("ValueAsString");
        }
    }
}
