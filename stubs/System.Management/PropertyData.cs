// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(string name, CimType type, bool isArray)
        {
            Name = name;
            Type = type;
            IsArray = isArray;
            Qualifiers = new QualifierDataCollection();
        }

        public string Name { get; private set; }

        public object Value { get; set; }

        public CimType Type { get; private set; }

        public bool IsArray { get; private set; }

        public QualifierDataCollection Qualifiers { get; private set; }
    }
}
