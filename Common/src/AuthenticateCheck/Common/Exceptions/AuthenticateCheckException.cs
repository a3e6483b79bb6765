using System;

namespace AuthenticateCheck.Common.Exceptions {
    /// <summary>
    /// A failure of a check that ends the whole run; the top level reports its message as fatal.
    /// </summary>
    public class AuthenticateCheckException : Exception {
        public AuthenticateCheckException(string message) : base(message) {
        }

        public AuthenticateCheckException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
