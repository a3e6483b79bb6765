// Stand-in for the Intel AMT WS-Management client: one value read from the firmware (a property's
// values, an object of an enumeration, or a reference); enumerating it gives each value as an item.
using System.Collections.Generic;

namespace Intel.Management.Wsman
{
    public interface IWsmanItem : IEnumerable<IWsmanItem>
    {
        IManagedInstance Object { get; }
        IManagedReference Ref { get; }
        bool IsNull { get; }
        int Count { get; }
        bool IsA(string className);
    }
}
