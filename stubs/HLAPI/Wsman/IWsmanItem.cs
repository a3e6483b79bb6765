// Stand-in for the Intel AMT WS-Management client: one value read from the firmware (a property's
// values, an object of an enumeration, or a reference).
namespace Intel.Management.Wsman
{
    public interface IWsmanItem
    {
        IManagedInstance Object { get; }
        IManagedReference Ref { get; }
        bool IsNull { get; }
        int Count { get; }
        bool IsA(string className);
    }
}
