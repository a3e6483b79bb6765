// Stand-in for the Intel AMT WS-Management client: each call goes to the in-memory device named
// by the host part of Address, with the connection's user name and password.
using System;
using System.Collections.Generic;
using HLAPI.Device;

namespace Intel.Management.Wsman
{
    public class WsmanConnection : IWsmanConnection
    {
        private bool _closed;

        public string Address { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string AuthenticationScheme { get; set; }
        public WsmanConnectionOptions Options { get; } = new WsmanConnectionOptions();

        internal AmtDevice Device
        {
            get
            {
                if (_closed)
                    throw new InvalidOperationException("The connection is closed");
                Uri uri;
                if (string.IsNullOrEmpty(Address) || !Uri.TryCreate(Address, UriKind.Absolute, out uri) || string.IsNullOrEmpty(uri.Host))
                    throw new WsmanUnreachableException("Unable to connect to " + Address);
                return AmtDevice.At(uri.Host, Username, Password);
            }
        }

        public IManagedReference NewReference(string resourceUriOrQuery)
        {
            var selectors = new List<CimSelector>();
            string className = CimSelector.Parse(resourceUriOrQuery, selectors);
            return new ManagedReference(this, new CimReference(className, selectors));
        }

        public IManagedInstance NewInstance(string className)
        {
            return new ManagedInstance(this, new CimInstance(className));
        }

        public IWsmanEnumeration ExecQuery(string query)
        {
            return NewReference(query).Enumerate(null);
        }

        public void Close()
        {
            _closed = true;
        }
    }
}
