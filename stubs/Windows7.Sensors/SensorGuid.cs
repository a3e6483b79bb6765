// Stand-in for the Windows7.Sensors named GUID entries (sensor types and categories, not served).
using System;

namespace Windows7.Sensors
{
    public class SensorGuid
    {
        public SensorGuid(string name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        public string Name { get; private set; }
        public Guid Guid { get; private set; }
    }
}
