using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// This class inherits from PrimitiveReadWriteProperty because the enum value will be stored as string.
    /// </summary>
    public class EnumPropertyViewModel : PrimitiveReadWriteProperty<string>
    {
        public EnumPropertyViewModel(ReadWriteSensorProperty property, string value, Type enumType, ISensorsApi api, GeneralSensor sensor, Exception ex = null)
            : base(property, value, api, sensor, ex)
        {
            // Lists the names of the enum type found at creation time; the value itself is kept as
            // a string.
            AvailableValues = Enum.GetNames(enumType);
        }

        public System.Collections.Generic.IEnumerable<string> AvailableValues { get; private set; }
    }
}
