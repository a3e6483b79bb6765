/*
 * Event data for an event raised by a sensor, carrying the event's friendly name, its GUID and the
 * data record, on top of the sensor held by the shared base.
 */
using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.EventArgs
{
    public class SensorEventArgs : SensorViewerEventArgs
    {
        public SensorEventArgs(GeneralSensor generalSensor, string eventFriendlyName, SensorRecord sensorRecord, Guid eventGuid)
            : base(generalSensor)
        {
            EventGuid = eventGuid ;
            SensorRecord = sensorRecord;
            EventFriendlyName = eventFriendlyName;
        }

        public string EventFriendlyName { get; private set; }

        public SensorRecord SensorRecord { get; private set; }

        public Guid EventGuid { get; private set; }
    }
}
