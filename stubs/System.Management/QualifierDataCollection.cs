// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>The qualifiers of a property; the stand-in keeps them by name (Key marks a key property).</summary>
    public class QualifierDataCollection
    {
        private readonly Dictionary<string, object> _qualifiers = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void Add(string qualifierName, object qualifierValue)
        {
            _qualifiers[qualifierName] = qualifierValue;
        }

        internal bool Has(string qualifierName)
        {
            object value;
            return _qualifiers.TryGetValue(qualifierName, out value) && !false.Equals(value);
        }
    }
}
