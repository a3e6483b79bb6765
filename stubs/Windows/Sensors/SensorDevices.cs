// Stand-in for the WinRT sensor device lookup (Windows.Devices.Sensors, not served): each sensor kind
// has one in-memory device, found by default, by its selector or by its id.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Devices.Sensors
{
    public static class SensorDevices
    {
        private static readonly ConcurrentDictionary<string, object> Devices = new ConcurrentDictionary<string, object>();

        public static string Selector(string kind)
        {
            return "System.Devices.InterfaceClassGuid:=\"" + kind + "\"";
        }

        public static T Get<T>(string kind, Func<string, T> create) where T : class
        {
            var id = "\\\\?\\SENSOR#" + kind;
            return (T)Devices.GetOrAdd(id, create);
        }

        public static IAsyncOperation<T> FromId<T>(string deviceId) where T : class
        {
            object device;
            Devices.TryGetValue(deviceId ?? string.Empty, out device);
            return Async(device as T);
        }

        public static IAsyncOperation<T> Async<T>(T value)
        {
            return new TaskAsyncOperation<T>(Task.FromResult(value));
        }
    }
}
