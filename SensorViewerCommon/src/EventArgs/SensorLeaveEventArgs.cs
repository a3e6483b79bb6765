/*
 * Event data carrying only the sensor, which the shared base class holds.
 */
using System;
using PelteRex.CommonResources;

namespace SensorViewer.Common.EventArgs
{
    public class SensorLeaveEventArgs : SensorViewerEventArgs
    {
        public SensorLeaveEventArgs(GeneralSensor generalSensor)
            : base(generalSensor)
        {
        }
    }
}
