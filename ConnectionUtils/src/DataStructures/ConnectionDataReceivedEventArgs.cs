namespace ConnectionUtils.DataStructures
{
    using System;

    /// <summary>
    /// The event data of <see cref="ConnectionUtils.Interfaces.IConnection.DataReceived"/>
    /// </summary>
    public class ConnectionDataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the connection has been closed.
        /// </summary>
        public bool Closed { get; set; }
    }
}
