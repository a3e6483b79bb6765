// Stand-in for the Intel AMT WS-Management client: a reference answered by the in-memory device.
using System.Linq;
using HLAPI.Device;

namespace Intel.Management.Wsman
{
    internal class ManagedReference : IManagedReference
    {
        private readonly WsmanConnection _connection;

        public ManagedReference(WsmanConnection connection, CimReference reference)
        {
            _connection = connection;
            Reference = reference;
        }

        internal CimReference Reference { get; }

        public IManagedInstance Get()
        {
            var found = _connection.Device.Find(Reference).FirstOrDefault();
            if (found == null)
                throw new WsmanException("DestinationUnreachable: no instance " + Reference);
            return new ManagedInstance(_connection, found.Clone());
        }

        public void Put(IManagedInstance instance)
        {
            _connection.Device.Put(Reference, ((ManagedInstance)instance).Data);
        }

        public void Delete()
        {
            if (_connection.Device.Remove(Reference) == 0)
                throw new WsmanException("DestinationUnreachable: no instance " + Reference);
        }

        public IWsmanEnumeration Enumerate(string filterDialect, string filter = null)
        {
            return new WsmanEnumeration(_connection.Device.Find(Reference)
                .Select(i => (IWsmanItem)new WsmanItem(_connection, new ManagedInstance(_connection, i.Clone()))).ToList());
        }

        public IManagedInstance CreateMethodInput(string methodName)
        {
            return new ManagedInstance(_connection, new CimInstance(methodName + "_INPUT"));
        }

        public IManagedInstance InvokeMethod(IManagedInstance input)
        {
            var data = ((ManagedInstance)input).Data;
            string method = data.ClassName.Substring(0, data.ClassName.Length - "_INPUT".Length);
            return new ManagedInstance(_connection, _connection.Device.Invoke(Reference, method, data));
        }

        public override string ToString()
        {
            return Reference.ToString();
        }
    }
}
