// Stand-in for the Intel AMT WS-Management client: a copy of a device object, written back by Put
// or Create; references and lists are kept as such.
using System.Collections;
using System.Linq;
using HLAPI.Device;

namespace Intel.Management.Wsman
{
    internal class ManagedInstance : IManagedInstance
    {
        private readonly WsmanConnection _connection;

        public ManagedInstance(WsmanConnection connection, CimInstance data)
        {
            _connection = connection;
            Data = data;
        }

        internal CimInstance Data { get; }

        public IWsmanItem GetProperty(string name)
        {
            return new WsmanItem(_connection, Data.Values(name));
        }

        public void SetProperty(string name, object value)
        {
            Data.Properties.Remove(name);
            AddProperty(name, value);
        }

        public void AddProperty(string name, object value)
        {
            if (value is string || !(value is IEnumerable list))
                Data.Add(name, Value(value));
            else
                foreach (var item in list)
                    Data.Add(name, Value(item));
        }

        private static object Value(object value)
        {
            if (value is ManagedReference reference)
                return reference.Reference;
            return AmtDevice.Text(value);
        }

        public void RemoveProperty(string name)
        {
            Data.Properties.Remove(name);
        }

        public IManagedReference ToReference(string keyName)
        {
            return new ManagedReference(_connection, CimReference.To(Data, keyName));
        }

        public IManagedReference Create()
        {
            var device = _connection.Device;
            var created = Data.Clone();
            if (created["InstanceID"] == null && created.Properties.Values.All(v => v.All(x => x is CimReference)))
                created["InstanceID"] = device.NewHandle(created.ClassName + " ");
            device.Add(created);
            return created["InstanceID"] != null
                ? new ManagedReference(_connection, CimReference.To(created, "InstanceID"))
                : new ManagedReference(_connection, new CimReference(created.ClassName, created.Properties
                    .Where(p => p.Value.Count == 1 && p.Value[0] is string).Select(p => new CimSelector(p.Key, (string)p.Value[0]))));
        }
    }
}
