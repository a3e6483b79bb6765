// Stand-in for Windows7.Sensors.SensorPropertyKey (not served): a named property key and the
// variant type its value has.
using System.Runtime.InteropServices;

namespace Windows7.Sensors
{
    public class SensorPropertyKey
    {
        public SensorPropertyKey(string name, PropertyKey propertyKey, VarEnum vartype)
        {
            Name = name;
            PropertyKey = propertyKey;
            Vartype = vartype;
        }

        public string Name { get; private set; }
        public PropertyKey PropertyKey { get; private set; }
        public VarEnum Vartype { get; private set; }
    }
}
