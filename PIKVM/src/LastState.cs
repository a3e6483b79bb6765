using KVMControlApplication;

namespace PIKVM
{
    // Define an enum for the last state

    /// <summary>
    /// Represents the last state of a connection.
    /// </summary>
    public enum LastState
    {
        /// <summary>
        /// No error or state change.
        /// </summary>
        None, // No error or state change

        /// <summary>
        /// DNS failure occurred.
        /// </summary>
        DNSFailure,

        /// <summary>
        /// Network is unreachable.
        /// </summary>
        NetworkUnreachable,

        /// <summary>
        /// Host is unreachable.
        /// </summary>
        HostUnreachable,

        /// <summary>
        /// Connection timed out.
        /// </summary>
        ConnectionTimedOut,

        /// <summary>
        /// Connection was refused.
        /// </summary>
        ConnectionRefused,

        /// <summary>
        /// Server is unsupported.
        /// </summary>
        ServerUnsupported,

        /// <summary>
        /// Authentication failure occurred.
        /// </summary>
        AuthenticationFailure,

        /// <summary>
        /// Server signature failure occurred.
        /// </summary>
        ServerSignatureFailure,

        /// <summary>
        /// Disconnected from the server.
        /// </summary>
        Disconnected,

        /// <summary>
        /// Exited from the server.
        /// </summary>
        Exited,

        /// <summary>
        /// Stopped.
        /// </summary>
        Stopped,

        /// <summary>
        /// Connection was closed.
        /// </summary>
        ConnectionClosed,
    }
}
