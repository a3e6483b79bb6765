// Stand-in for the AMT High Level API (HLAPI): one entry of the AMT's event log.
using System;
using HLAPI.Device;
using HLAPI.Services;

namespace Intel.Manageability.Events
{
    public class Record
    {
        internal Record(PetAlert alert, DateTime timeStamp)
        {
            var pet = new PETEventArgs(alert, null);
            TimeStamp = timeStamp;
            SensorType = pet.EventSensorType;
            EventType = pet.EventType;
            EventOffset = pet.EventOffset;
            EventSource = alert.SourceType;
            Severity = pet.EventSeverity;
            DeviceAddress = alert.SensorDevice;
            SensorNumber = alert.SensorNumber;
            Entity = pet.Entity;
            EntityInstance = alert.EntityInstance;
            EventData = alert.EventData;
            Message = pet.MessageDescription;
        }

        public DateTime TimeStamp { get; }
        public PETEventArgs.Field SensorType { get; }
        public PETEventArgs.Field EventType { get; }
        public PETEventArgs.Field EventOffset { get; }
        public byte EventSource { get; }
        public PETEventArgs.Field Severity { get; }
        public byte DeviceAddress { get; }
        public byte SensorNumber { get; }
        public PETEventArgs.Field Entity { get; }
        public byte EntityInstance { get; }
        public byte[] EventData { get; }
        public string Message { get; }
    }
}
