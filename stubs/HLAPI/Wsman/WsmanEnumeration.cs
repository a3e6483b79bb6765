// Stand-in for the Intel AMT WS-Management client: a list of enumerated objects.
using System.Collections;
using System.Collections.Generic;

namespace Intel.Management.Wsman
{
    internal class WsmanEnumeration : IWsmanEnumeration
    {
        private readonly List<IWsmanItem> _items;

        public WsmanEnumeration(List<IWsmanItem> items)
        {
            _items = items;
        }

        public IEnumerator<IWsmanItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
