namespace ConnectionUtils.Interfaces
{
    #region Usings

    using System;

    using ConnectionUtils.DataStructures;
    
    #endregion

    /// <summary>
    /// This interface allow the user to use all type of connections with the same interface
    /// The Interface works with the connection abstraction - IConnection
    /// </summary>
    public interface IConnectionManager
    {
        /// <summary>
        /// Connects the specified end point.
        /// </summary>
        /// <param name="endPoint">The end point.</param>
        void Connect(string endPoint);

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Gets the external event port (Open port)
        /// </summary>
        /// <value>
        /// The event port.
        /// </value>
        int EventPort { get; }

        /// <summary>
        /// Sends the data.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="data">The data.</param>
        /// <param name="timeout">The timeout.</param>
        void SendData(IConnection connection, byte[] data, int timeout);

        /// <summary>
        /// Return a connection to open events port on the remote agent
        /// </summary>
        /// <returns></returns>
        IConnection GetConnection();

        /// <summary>
        /// Occurs when [connection state changed].
        /// </summary>
        event Action<bool> ConnectionStateChanged;

        /// <summary>
        /// Occurs when new data has been reveived.
        /// </summary>
        event EventHandler<ConnectionManagerDataReceivedEventArgs> DataReceived;
    }
}
