// Stand-in for the Intel AMT firmware: one platform event trap (PET) as the device sends it over
// UDP to each subscriber; bytes: sensor type, event type, event offset, source type, severity,
// sensor device, sensor number, entity, entity instance, then the event data.
using System;
using System.Linq;

namespace HLAPI.Device
{
    internal class PetAlert
    {
        public byte SensorType, EventType, EventOffset, SourceType, Severity, SensorDevice, SensorNumber, Entity, EntityInstance;
        public byte[] EventData = new byte[0];

        public byte[] Encode()
        {
            return new[] { SensorType, EventType, EventOffset, SourceType, Severity, SensorDevice, SensorNumber, Entity, EntityInstance }
                .Concat(EventData).ToArray();
        }

        public static PetAlert Decode(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 9)
                throw new FormatException("Not a platform event trap");
            return new PetAlert
            {
                SensorType = bytes[0], EventType = bytes[1], EventOffset = bytes[2], SourceType = bytes[3], Severity = bytes[4],
                SensorDevice = bytes[5], SensorNumber = bytes[6], Entity = bytes[7], EntityInstance = bytes[8],
                EventData = bytes.Skip(9).ToArray()
            };
        }

        /// <summary>
        /// "SensorType,EventType,Offset,SourceType,Severity,Device,Number,Entity,Instance,Data1 Data2 ..." in hex,
        /// as the event log keeps it.
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", new[] { SensorType, EventType, EventOffset, SourceType, Severity, SensorDevice, SensorNumber, Entity, EntityInstance }
                .Select(b => b.ToString("X2"))) + "," + string.Join(" ", EventData.Select(b => b.ToString("X2")));
        }

        public static PetAlert Parse(string text)
        {
            var parts = text.Split(',');
            var alert = Decode(parts.Take(9).Select(p => Convert.ToByte(p.Trim(), 16)).ToArray());
            if (parts.Length > 9)
                alert.EventData = parts[9].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => Convert.ToByte(p, 16)).ToArray();
            return alert;
        }
    }
}
