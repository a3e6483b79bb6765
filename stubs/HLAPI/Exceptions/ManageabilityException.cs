// Stand-in for the AMT High Level API (HLAPI): the error it raises when the firmware refuses or cannot be reached.
using System;

namespace Intel.Manageability.Exceptions
{
    public class ManageabilityException : Exception
    {
        public ManageabilityException(string message) : base(message) { }

        public ManageabilityException(string message, Exception inner) : base(message, inner) { }
    }
}
