using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{

    /// <summary>
    /// This class is used for getting and setting a uint-value to the sensorPropertyAPI.
    /// </summary>
    public class UintPropertyViewModel : PrimitiveReadWriteProperty<uint>
    {
        public UintPropertyViewModel(ReadWriteSensorProperty property, uint value, ISensorsApi api, GeneralSensor sensor, Exception ex = null)
            : base(property, value, api, sensor, ex)
        {

        }
    }
}
