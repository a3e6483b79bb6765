// Stand-in for the Intel AMT WS-Management client: no firmware answers at the connection's address.
namespace Intel.Management.Wsman
{
    public class WsmanUnreachableException : WsmanException
    {
        public WsmanUnreachableException(string message) : base(message) { }
    }
}
