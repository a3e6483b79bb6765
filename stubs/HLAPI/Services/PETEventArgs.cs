// Stand-in for the AMT High Level API (HLAPI): one platform event trap received from an AMT.
using System;
using HLAPI.Device;

namespace HLAPI.Services
{
    public class PETEventArgs : EventArgs
    {
        public const int DefaultPort = AmtDevice.DefaultPetPort;

        public class Field
        {
            internal Field(byte id, string description)
            {
                Id = id;
                Description = description;
            }

            public byte Id { get; }
            public string Description { get; }

            public override string ToString() => Id.ToString();
        }

        internal PETEventArgs(PetAlert alert, string address)
        {
            Address = address;
            EventSensorType = new Field(alert.SensorType, PetDescriptions.SensorType(alert.SensorType));
            EventType = new Field(alert.EventType, alert.EventType == 0x6F ? "Sensor specific" : "Generic");
            EventOffset = new Field(alert.EventOffset, PetDescriptions.Offset(alert.SensorType, alert.EventOffset));
            EventSourceType = alert.SourceType.ToString();
            EventSeverity = new Field(alert.Severity, PetDescriptions.Severity(alert.Severity));
            DeviceAddress = alert.SensorDevice;
            SensorNumber = alert.SensorNumber;
            Entity = new Field(alert.Entity, PetDescriptions.Entity(alert.Entity));
            EntityInstance = alert.EntityInstance;
            EventData = alert.EventData;
        }

        public string Address { get; }
        public Field EventSensorType { get; }
        public Field EventType { get; }
        public Field EventOffset { get; }
        public string EventSourceType { get; }
        public Field EventSeverity { get; }
        public byte DeviceAddress { get; }
        public byte SensorNumber { get; }
        public Field Entity { get; }
        public byte EntityInstance { get; }
        public byte[] EventData { get; }

        public string MessageDescription => EventSensorType.Description + ": " + EventOffset.Description;
    }
}
