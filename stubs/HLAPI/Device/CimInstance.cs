// Stand-in for the Intel AMT firmware: one managed object (a CIM/AMT class instance) that the
// in-memory device holds, with its properties; a value is a string, a CimReference or a list of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HLAPI.Device
{
    internal class CimInstance
    {
        public CimInstance(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }

        public Dictionary<string, List<object>> Properties { get; } = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);

        public string this[string name]
        {
            get { return Properties.TryGetValue(name, out var v) && v.Count > 0 ? v[0]?.ToString() : null; }
            set
            {
                if (value == null) Properties.Remove(name);
                else Properties[name] = new List<object> { value };
            }
        }

        public List<object> Values(string name)
        {
            return Properties.TryGetValue(name, out var v) ? v : new List<object>();
        }

        public void Add(string name, object value)
        {
            if (!Properties.TryGetValue(name, out var v))
                Properties[name] = v = new List<object>();
            v.Add(value);
        }

        public CimInstance Clone()
        {
            var copy = new CimInstance(ClassName);
            foreach (var p in Properties)
                copy.Properties[p.Key] = new List<object>(p.Value);
            return copy;
        }

        /// <summary>
        /// True when every selector (name, value, equal or not) holds for this instance.
        /// </summary>
        public bool Matches(IEnumerable<CimSelector> selectors)
        {
            return selectors.All(s => string.Equals(this[s.Name], s.Value, StringComparison.Ordinal) != s.NotEqual);
        }
    }
}
