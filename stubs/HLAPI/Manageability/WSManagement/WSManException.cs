// Stand-in for the AMT High Level API (HLAPI): a WS-Management fault the AMT answered with.
using System;

namespace Intel.Manageability.WSManagement
{
    public class WSManException : Exception
    {
        public WSManException(string message) : base(message) { }

        public WSManException(string message, Exception inner) : base(message, inner) { }
    }
}
