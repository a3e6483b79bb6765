// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace System.Management
{
    /// <summary>A WMI class or instance: its namespace, class name and properties.</summary>
    public class ManagementBaseObject : IDisposable
    {
        internal string NamespaceName = @"root\cimv2";
        internal string ClassNameValue = string.Empty;

        public ManagementBaseObject()
        {
            Properties = new PropertyDataCollection();
        }

        public PropertyDataCollection Properties { get; private set; }

        /// <summary>A property's value; __CLASS names the class (set on a new class to name it).</summary>
        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
            set { SetPropertyValue(propertyName, value); }
        }

        public object GetPropertyValue(string propertyName)
        {
            if (WmiRepository.Same(propertyName, "__CLASS"))
            {
                return ClassNameValue;
            }
            return Properties[propertyName].Value;
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            if (WmiRepository.Same(propertyName, "__CLASS"))
            {
                ClassNameValue = Convert.ToString(propertyValue);
                return;
            }
            Properties[propertyName].Value = propertyValue;
        }

        public void Dispose()
        {
        }

        /// <summary>The properties of a class definition, values converted from an instance's lines by their types.</summary>
        internal void Fill(WmiRepository.Entry classEntry, WmiRepository.Entry instance)
        {
            NamespaceName = classEntry.Namespace;
            ClassNameValue = classEntry.ClassName;
            foreach (var definition in classEntry.Lines)
            {
                string[] words = definition.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string typeName = words.Length > 0 ? words[0] : "String";
                bool isArray = typeName.EndsWith("[]");
                CimType type;
                if (!Enum.TryParse(typeName.TrimEnd('[', ']'), true, out type))
                {
                    type = CimType.String;
                }
                Properties.Add(definition.Key, type, isArray);
                PropertyData property = Properties[definition.Key];
                if (words.Skip(1).Any(w => WmiRepository.Same(w, "key")))
                {
                    property.Qualifiers.Add("Key", true);
                }
                if (instance != null)
                {
                    var values = instance.Lines.Where(l => WmiRepository.Same(l.Key, definition.Key)).Select(l => FromText(l.Value, type)).ToList();
                    if (isArray)
                    {
                        Array array = Array.CreateInstance(values.Count > 0 ? values[0].GetType() : typeof(string), values.Count);
                        for (int i = 0; i < values.Count; i++)
                        {
                            array.SetValue(values[i], i);
                        }
                        property.Value = values.Count > 0 ? array : null;
                    }
                    else
                    {
                        property.Value = values.Count > 0 ? values[0] : null;
                    }
                }
            }
        }

        /// <summary>The lines of an instance: each set value, a list one line an item.</summary>
        internal WmiRepository.Entry ToEntry()
        {
            var entry = new WmiRepository.Entry { Kind = string.Empty, Namespace = NamespaceName, ClassName = ClassNameValue };
            foreach (PropertyData property in Properties)
            {
                IEnumerable<object> values = property.Value is Array && !(property.Value is byte[]) ? ((Array)property.Value).Cast<object>()
                    : property.Value == null ? Enumerable.Empty<object>() : new[] { property.Value };
                foreach (object value in values)
                {
                    string text = value is bool ? value.ToString().ToLowerInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture);
                    entry.Lines.Add(new KeyValuePair<string, string>(property.Name, text.Replace("\r", " ").Replace("\n", " ")));
                }
            }
            return entry;
        }

        /// <summary>The definition lines of a class: "Property = CimType[[]] [key]".</summary>
        internal WmiRepository.Entry ToClassEntry()
        {
            var entry = new WmiRepository.Entry { Kind = "class", Namespace = NamespaceName, ClassName = ClassNameValue };
            foreach (PropertyData property in Properties)
            {
                entry.Lines.Add(new KeyValuePair<string, string>(property.Name,
                    property.Type + (property.IsArray ? "[]" : string.Empty) + (property.Qualifiers.Has("Key") ? " key" : string.Empty)));
            }
            return entry;
        }

        private static object FromText(string text, CimType type)
        {
            var culture = CultureInfo.InvariantCulture;
            switch (type)
            {
                case CimType.Boolean: return bool.Parse(text);
                case CimType.SInt8: return sbyte.Parse(text, culture);
                case CimType.UInt8: return byte.Parse(text, culture);
                case CimType.SInt16: return short.Parse(text, culture);
                case CimType.UInt16: return ushort.Parse(text, culture);
                case CimType.SInt32: return int.Parse(text, culture);
                case CimType.UInt32: return uint.Parse(text, culture);
                case CimType.SInt64: return long.Parse(text, culture);
                case CimType.UInt64: return ulong.Parse(text, culture);
                case CimType.Real32: return float.Parse(text, culture);
                case CimType.Real64: return double.Parse(text, culture);
                default: return text;
            }
        }
    }
}
