using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.EventArgs
{
    /// <summary>
    /// This class is used by e.g SensorDataChangedEvent from ISensorsApi 
    /// and contains information about sensorRecord and generalSensor(only used in WPF, not Console).
    /// </summary>
    public class SensorDataEventArgs : SensorViewerEventArgs
    {
        /// <summary>
        /// Sensor data event that carries the new record.
        /// </summary>
        public SensorDataEventArgs(GeneralSensor generalSensor, SensorRecord sensorRecord) : base(generalSensor)
        {
            SensorRecord = sensorRecord;
        }

        public SensorRecord SensorRecord { get; private set; }
    }
}
