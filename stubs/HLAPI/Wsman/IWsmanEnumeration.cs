// Stand-in for the Intel AMT WS-Management client: the objects a query or an enumeration returned.
using System.Collections.Generic;

namespace Intel.Management.Wsman
{
    public interface IWsmanEnumeration : IEnumerable<IWsmanItem>
    {
    }
}
