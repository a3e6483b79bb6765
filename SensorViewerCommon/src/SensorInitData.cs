/*
 * Pairs a sensor with its property values, keyed by data field, as handed over after
 * initialization; both are set once in the constructor and kept as given.
 */
namespace SensorViewer.Common
{
    using PelteRex.CommonResources;
    using Interfaces;
    using System.Collections.Generic;

    public class SensorInitData 
    {
        public SensorInitData(GeneralSensor generalSensor, IDictionary<ISensorDataField, ISensorValue<object>> sensorProperties)
        {
            SensorProperties = sensorProperties;
            GeneralSensor = generalSensor;
        }

        public GeneralSensor GeneralSensor { get; private set; }

        public IDictionary<ISensorDataField, ISensorValue<object>> SensorProperties { get; private set; }
    }
}
