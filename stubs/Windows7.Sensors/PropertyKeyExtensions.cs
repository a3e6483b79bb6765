// Stand-in for the Windows7.Sensors helpers on PropertyKey (not served): the known name of a key,
// else its GUID and number.
using System.Linq;

namespace Windows7.Sensors
{
    public static class PropertyKeyExtensions
    {
        public static string ToFriendlyString(this PropertyKey key, Sensor sensor)
        {
            var known = SensorValuesStorage.SensorKeys.FirstOrDefault(k => k.PropertyKey == key);
            return known != null ? known.Name : key.ToString();
        }
    }
}
