// Stand-in for the Intel AMT WS-Management client: a reference to firmware objects (a class and
// its key selectors) that can be read, written, deleted, enumerated and have methods invoked.
namespace Intel.Management.Wsman
{
    public interface IManagedReference
    {
        IManagedInstance Get();
        void Put(IManagedInstance instance);
        void Delete();
        IWsmanEnumeration Enumerate(string filterDialect, string filter = null);
        IManagedInstance CreateMethodInput(string methodName);
        IManagedInstance InvokeMethod(IManagedInstance input);
    }
}
