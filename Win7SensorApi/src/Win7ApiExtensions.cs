using System.Reflection;

namespace Win7SensorApi
{
    /// <summary>
    /// Workaround for Windows7.Sensors since it uses a custom representation for
    /// ISensor which is actually private and a different type from an actual ISensor
    /// but it's still passed around as an object param and cast to ISensor in its
    /// documentation, resulting in System.InvalidCastExceptions being thrown
    /// by functions that have callbacks.
    /// </summary>
    internal static class Win7ApiExtensions
    {
        /// <summary>
        /// Private field of Windows7.Sensors.Sensor holding the native sensor object; its own
        /// SetEventSink is called so no cast to the public ISensor is needed.
        /// </summary>
        private static readonly FieldInfo _iSensorFieldInfo;
        private static readonly MethodInfo _setEventSinkMethodInfo;

        static Win7ApiExtensions()
        {
            // cache metadata for ISensor SetEventSink method using reflection
            _iSensorFieldInfo = typeof(Windows7.Sensors.Sensor).GetField("_iSensor",
                BindingFlags.NonPublic | BindingFlags.Instance);

            // Looked up on the field's declared type, because the wrapper's private sensor type
            // differs from ISensor.
            _setEventSinkMethodInfo = _iSensorFieldInfo.FieldType.GetMethod("SetEventSink");
        }

        public static void DisableEvents(this Windows7.Sensors.Sensor sensor)
        {
            var obj = _iSensorFieldInfo.GetValue(sensor);
            // A null sink detaches the sensor so it raises no further events.
            _setEventSinkMethodInfo.Invoke(obj, new object[] { null });
        }

        public static void EnableEvents(this Windows7.Sensors.Sensor sensor)
        {
            var obj = _iSensorFieldInfo.GetValue(sensor);
            // Passes the wrapper itself as the event sink.
            _setEventSinkMethodInfo.Invoke(obj, new object[] { sensor });
        }
    }
}
