/*
 * Holds a device's numeric id, type and identifier string, all set once in the constructor and
 * exposed through read-only properties, with no checks on the values passed.
 */
using System;

namespace Intel.Ipc
{
    public class Device
    {
        private readonly UInt32 _deviceId;
        private readonly DeviceTypes _deviceType;
        private readonly string _identifier;

        public UInt32 DeviceId { get { return _deviceId; } }
        public DeviceTypes DeviceType { get { return _deviceType; } }
        public string Identifier { get { return _identifier; } }

        public Device(UInt32 deviceId, DeviceTypes deviceType, string identifier)
        {
            _deviceId = deviceId;
            _deviceType = deviceType;
            _identifier = identifier;
        }
    }
}
