// Stand-in for the Intel AMT WS-Management client: the connection's proxy and timeout (milliseconds).
namespace Intel.Management.Wsman
{
    public class WsmanConnectionOptions
    {
        public string ProxyAddress { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }
        public int Timeout { get; set; }
    }
}
