// Stand-in for the AMT High Level API (HLAPI): builds hardware-asset objects from the device's
// tables ([HW_<TypeName>] instances): each settable public property takes the value of the
// property of the same name (enums by name or number, lists for arrays); a nested object takes
// the values named "Property.Member".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using HLAPI.Device;

namespace Intel.Manageability.HardwareAssets
{
    internal static class AssetReader
    {
        public const string Prefix = "HW_";

        public static T[] ReadAll<T>(AmtDevice device)
        {
            return device.Find(Prefix + typeof(T).Name).Select(i => (T)Fill(typeof(T), i, string.Empty)).ToArray();
        }

        public static T ReadOne<T>(AmtDevice device)
        {
            var instance = device.Find(Prefix + typeof(T).Name).FirstOrDefault();
            if (instance == null)
                throw new Exceptions.ManageabilityException("The platform reports no " + typeof(T).Name + " table");
            return (T)Fill(typeof(T), instance, string.Empty);
        }

        /// <summary>
        /// The first instance of any device class as a T.
        /// </summary>
        public static T Read<T>(AmtDevice device, string className)
        {
            var instance = device.Find(className).FirstOrDefault();
            if (instance == null)
                throw new Exceptions.ManageabilityException("The platform reports no " + className);
            return (T)Fill(typeof(T), instance, string.Empty);
        }

        private static object Fill(Type type, CimInstance source, string prefix)
        {
            var target = Activator.CreateInstance(type, true);
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                string name = prefix + p.Name;
                var values = source.Values(name);
                if (values.Count > 0)
                    p.SetValue(target, Convert(p.PropertyType, values));
                else if (p.PropertyType.IsClass && p.PropertyType != typeof(string) && !p.PropertyType.IsArray
                         && source.Properties.Keys.Any(k => k.StartsWith(name + ".", StringComparison.OrdinalIgnoreCase)))
                    p.SetValue(target, Fill(p.PropertyType, source, name + "."));
            }
            return target;
        }

        private static object Convert(Type type, List<object> values)
        {
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), values.Count);
                for (int i = 0; i < values.Count; i++)
                    array.SetValue(Convert(type.GetElementType(), values.GetRange(i, 1)), i);
                return array;
            }
            string text = values[0].ToString();
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsEnum)
                return Enum.Parse(t, text, true);
            if (t == typeof(bool))
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (t == typeof(Guid))
                return new Guid(text);
            if (t != typeof(string) && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return System.Convert.ChangeType(ulong.Parse(text.Substring(2), NumberStyles.HexNumber), t, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }
    }
}
