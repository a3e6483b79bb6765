using System;
using System.Reflection;

namespace Win10ActionProvider
{
    /// <summary>
    /// Tells whether the runtime's sensor API offers a property or method, so that members added
    /// in later OS builds are used only where present.
    /// </summary>
    public static class WinRTApiInformation
    {
        public static bool IsPropertyPresent(string typeName, string propertyName)
        {
            var type = FindType(typeName);
            return type != null && type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static) != null;
        }

        public static bool IsMethodPresent(string typeName, string methodName)
        {
            var type = FindType(typeName);
            return type != null && type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static) != null;
        }

        private static Type FindType(string typeName)
        {
            // The sensor types live in the same assembly as Windows.Devices.Sensors.Accelerometer.
            return typeof(Windows.Devices.Sensors.Accelerometer).Assembly.GetType(typeName, false);
        }
    }
}
