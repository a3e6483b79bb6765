using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// This class is used for getting and setting a double-value to the sensorPropertyAPI.
    /// </summary>
    public class DoublePropertyViewModel : PrimitiveReadWriteProperty<double>
    {
        /// <summary>
        /// Used for float and double sensor values; a float is widened to double when the model is
        /// built.
        /// </summary>
        public DoublePropertyViewModel(ReadWriteSensorProperty property, double value, ISensorsApi api, GeneralSensor sensor, Exception ex = null)
            : base(property, value, api, sensor, ex)
        {
        }
    }
}
