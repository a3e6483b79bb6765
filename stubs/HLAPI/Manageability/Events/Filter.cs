// Stand-in for the AMT High Level API (HLAPI): which platform events a PET subscription forwards
// (0xFF in a field: any value).
namespace Intel.Manageability.Events
{
    public class Filter
    {
        public Filter(byte sensorType, byte eventType, byte eventOffset, byte sourceType, byte severity,
                      byte sensorDevice, byte sensorNumber, byte entity, byte entityInstance, byte data)
        {
            SensorType = sensorType;
            EventType = eventType;
            EventOffset = eventOffset;
            SourceType = sourceType;
            Severity = severity;
            SensorDevice = sensorDevice;
            SensorNumber = sensorNumber;
            Entity = entity;
            EntityInstance = entityInstance;
            Data = data;
        }

        public byte SensorType { get; }
        public byte EventType { get; }
        public byte EventOffset { get; }
        public byte SourceType { get; }
        public byte Severity { get; }
        public byte SensorDevice { get; }
        public byte SensorNumber { get; }
        public byte Entity { get; }
        public byte EntityInstance { get; }
        public byte Data { get; }
    }
}
