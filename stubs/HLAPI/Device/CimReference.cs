// Stand-in for the Intel AMT firmware: a reference (endpoint reference) to instances of a class
// picked by selectors, as held in association properties and method parameters.
using System.Collections.Generic;
using System.Linq;

namespace HLAPI.Device
{
    internal class CimReference
    {
        public CimReference(string className, IEnumerable<CimSelector> selectors)
        {
            ClassName = className;
            Selectors = selectors.ToList();
        }

        public string ClassName { get; }
        public List<CimSelector> Selectors { get; }

        public static CimReference To(CimInstance instance, string keyName)
        {
            return new CimReference(instance.ClassName, new[] { new CimSelector(keyName, instance[keyName]) });
        }

        public override string ToString()
        {
            return ClassName + (Selectors.Count > 0 ? " WHERE " + string.Join(" AND ", Selectors) : string.Empty);
        }
    }
}
