// Stand-in for the Intel AMT WS-Management client: a connection to the firmware at Address
// (http(s)://host:port/wsman), answered by the in-memory device for that host.
namespace Intel.Management.Wsman
{
    public interface IWsmanConnection
    {
        string Address { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string AuthenticationScheme { get; set; }
        WsmanConnectionOptions Options { get; }

        IManagedReference NewReference(string resourceUriOrQuery);
        IManagedInstance NewInstance(string className);
        IWsmanEnumeration ExecQuery(string query);
        void Close();
    }
}
