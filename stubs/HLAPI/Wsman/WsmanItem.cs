// Stand-in for the Intel AMT WS-Management client: a property's values or an enumerated object.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HLAPI.Device;

namespace Intel.Management.Wsman
{
    internal class WsmanItem : IWsmanItem
    {
        private readonly WsmanConnection _connection;
        private readonly List<object> _values;
        private readonly ManagedInstance _object;

        public WsmanItem(WsmanConnection connection, List<object> values)
        {
            _connection = connection;
            _values = values;
        }

        public WsmanItem(WsmanConnection connection, ManagedInstance instance)
        {
            _connection = connection;
            _object = instance;
            _values = new List<object> { instance };
        }

        public IManagedInstance Object => _object;

        public IManagedReference Ref => _values.FirstOrDefault() is CimReference r ? new ManagedReference(_connection, r) : null;

        public bool IsNull => _values.Count == 0;

        public int Count => _values.Count;

        public bool IsA(string className)
        {
            return _object != null && string.Equals(_object.Data.ClassName, className, System.StringComparison.OrdinalIgnoreCase);
        }

        public IEnumerator<IWsmanItem> GetEnumerator()
        {
            return _object != null
                ? new List<IWsmanItem> { this }.GetEnumerator()
                : _values.Select(v => (IWsmanItem)new WsmanItem(_connection, new List<object> { v })).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString()
        {
            return _object != null ? _object.Data.ClassName : _values.FirstOrDefault()?.ToString() ?? string.Empty;
        }
    }
}
