// Stand-in for the AMT High Level API (HLAPI): names of the platform event fields (IPMI sensor
// types, severities and entities) for the alerts the stand-in's AMT sends.
namespace HLAPI.Services
{
    internal static class PetDescriptions
    {
        public static string SensorType(byte id)
        {
            switch (id)
            {
                case 0x05: return "Chassis Intrusion";
                case 0x0F: return "System Firmware Progress";
                case 0x12: return "System Event";
                case 0x1D: return "System Boot Initiated";
                case 0x25: return "Entity Presence";
                default: return "Sensor type " + id.ToString("X2");
            }
        }

        public static string Offset(byte sensorType, byte offset)
        {
            if (sensorType == 0x0F)
                return offset == 0 ? "System Firmware Error" : offset == 1 ? "System Firmware Hang" : "System Firmware Progress";
            return "Offset " + offset.ToString("X2");
        }

        public static string Severity(byte id)
        {
            switch (id)
            {
                case 0x01: return "Monitor";
                case 0x02: return "Information";
                case 0x04: return "OK";
                case 0x08: return "Non-critical";
                case 0x10: return "Critical";
                case 0x20: return "Non-recoverable";
                default: return "Unspecified";
            }
        }

        public static string Entity(byte id)
        {
            switch (id)
            {
                case 0x00: return "Unspecified";
                case 0x03: return "Processor";
                case 0x07: return "System board";
                case 0x22: return "BIOS";
                case 0x23: return "Operating System";
                default: return "Entity " + id.ToString("X2");
            }
        }
    }
}
