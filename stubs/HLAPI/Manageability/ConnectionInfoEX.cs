// Stand-in for the AMT High Level API (HLAPI): how to reach one AMT (address, credentials, TLS,
// authentication, optional SOCKS proxies and TCP forwarder, timeout in milliseconds).
namespace Intel.Manageability
{
    public class ConnectionInfoEX
    {
        public enum AuthMethod
        {
            Digest = 0,
            Kerberos = 1
        }

        public struct SocksProxy
        {
            public string Host { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
            public uint Port { get; set; }
            public bool DropAtEnd { get; set; }
        }

        public struct TcpForwarder
        {
            public TcpForwarder(string host, uint mainPort, uint redirectPort, uint rfbPort)
            {
                Host = host;
                MainPort = mainPort;
                RedirectPort = redirectPort;
                RFBPort = rfbPort;
            }

            public string Host { get; set; }
            public uint MainPort { get; set; }
            public uint RedirectPort { get; set; }
            public uint RFBPort { get; set; }
        }

        public ConnectionInfoEX()
        {
        }

        public ConnectionInfoEX(string host, string userName, string password, bool secure = false, string certificate = null,
            AuthMethod auth = AuthMethod.Digest, SocksProxy? proxy = null, SocksProxy? redirectionProxy = null,
            TcpForwarder? forwarder = null, int timeout = 0)
        {
            Host = host;
            UserName = userName;
            Password = password;
            Secure = secure;
            Certificate = certificate;
            Auth = auth;
            Proxy = proxy;
            RedirectionProxy = redirectionProxy;
            Forwarder = forwarder;
            Timeout = timeout;
        }

        public string Host { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Secure { get; set; }
        public string Certificate { get; set; }
        public AuthMethod Auth { get; set; }
        public SocksProxy? Proxy { get; set; }
        public SocksProxy? RedirectionProxy { get; set; }
        public TcpForwarder? Forwarder { get; set; }
        public int Timeout { get; set; }
    }
}
