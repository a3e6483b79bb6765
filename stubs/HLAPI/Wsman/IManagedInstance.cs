// Stand-in for the Intel AMT WS-Management client: a firmware object (or method input/output)
// with named properties.
namespace Intel.Management.Wsman
{
    public interface IManagedInstance
    {
        IWsmanItem GetProperty(string name);
        void SetProperty(string name, object value);
        void AddProperty(string name, object value);
        void RemoveProperty(string name);
        IManagedReference ToReference(string keyName);
        IManagedReference Create();
    }
}
