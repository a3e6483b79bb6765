// Stand-in for Windows7.Sensors.DataFieldInfo (not served): one property key and the value to write.
namespace Windows7.Sensors
{
    public class DataFieldInfo
    {
        public DataFieldInfo(PropertyKey key, object value)
        {
            Key = key;
            Value = value;
        }

        public PropertyKey Key { get; private set; }
        public object Value { get; private set; }
    }
}
