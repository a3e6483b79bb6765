/*
 * Shared base for sensor event data, fixing the sensor at construction and exposing it read-only
 * afterwards.
 */
using PelteRex.CommonResources;

namespace SensorViewer.Common.EventArgs
{
    public abstract class SensorViewerEventArgs : System.EventArgs
    {
        protected SensorViewerEventArgs(GeneralSensor generalSensor)
        {
            GeneralSensor = generalSensor;
        }

        public GeneralSensor GeneralSensor { get; private set; }
    }
}
