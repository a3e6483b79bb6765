// Stand-in for the Intel AMT WS-Management client: a fault the firmware answered with.
using System;

namespace Intel.Management.Wsman
{
    public class WsmanException : Exception
    {
        public WsmanException(string message) : base(message) { }
    }
}
