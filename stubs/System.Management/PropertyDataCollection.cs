// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
    public class PropertyDataCollection : IEnumerable
    {
        private readonly List<PropertyData> _properties = new List<PropertyData>();

        public int Count
        {
            get { return _properties.Count; }
        }

        /// <summary>The property of that name; as in WMI, one the object does not have is an error.</summary>
        public PropertyData this[string propertyName]
        {
            get
            {
                PropertyData property = Find(propertyName);
                if (property == null)
                {
                    throw new ManagementException(ManagementStatus.NotFound, "Not found: " + propertyName);
                }
                return property;
            }
        }

        public void Add(string propertyName, CimType propertyType, bool isArray)
        {
            Remove(propertyName);
            _properties.Add(new PropertyData(propertyName, propertyType, isArray));
        }

        public void Remove(string propertyName)
        {
            _properties.RemoveAll(p => WmiRepository.Same(p.Name, propertyName));
        }

        internal PropertyData Find(string propertyName)
        {
            return _properties.FirstOrDefault(p => WmiRepository.Same(p.Name, propertyName));
        }

        public IEnumerator GetEnumerator()
        {
            return _properties.GetEnumerator();
        }
    }
}
