namespace ConnectionUtils.Interfaces
{
    using System;
    using System.IO;

    using ConnectionUtils.DataStructures;
    
    /// <summary>
    /// The network connection abstraction interface
    /// All the network connections should implement this interface
    /// </summary>
    public interface IConnection
    {

        /// <summary>
        /// Gets the name of the connection.
        /// </summary>
        /// <value>
        /// The name of the connection.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Determines whether this instance is open.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </returns>
        bool IsOpen();

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets the connection stream.
        /// </summary>
        /// <returns></returns>
        Stream GetStream();

        /// <summary>
        /// Sends the data over the connection.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="timeout">The timeout.</param>
        void SendData(byte[] data, int timeout);

        /// <summary>
        /// Occurs when new data had been received on the connection.
        /// Mostly needed when use asynchronous with data response
        /// </summary>
        event EventHandler<ConnectionDataReceivedEventArgs> DataReceived;
    }
}
