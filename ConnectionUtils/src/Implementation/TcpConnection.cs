namespace ConnectionUtils.Implementation
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;

    using ConnectionUtils.DataStructures;
    using ConnectionUtils.Exceptions;
    using ConnectionUtils.Interfaces;

    using log4net;

    #endregion

    /// <summary>
    /// The TCP connection
    /// </summary>
    internal class TcpConnection : IConnection
    {
        #region Fields

        /// <summary>
        /// The TCP connection timeout error code
        /// </summary>
        private const int TCP_TIMEOUT_ERROR_CODE = 10060;

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILog _logger = LogManager.GetLogger(typeof(TcpConnection));

        /// <summary>
        /// The TCP client
        /// </summary>
        private readonly TcpClient _tcpClient;

        /// <summary>
        /// The storage for incoming data
        /// </summary>
        private readonly ConcurrentList<byte> _unprocessedBytes;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpConnection"/> class.
        /// </summary>
        internal TcpConnection()
        {
            this._tcpClient = new TcpClient();
            this.Name = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpConnection"/> class.
        /// </summary>
        /// <param name="hostname">The hostname.</param>
        /// <param name="port">The port.</param>
        /// <param name="unprocessedBytes">The incoming data container</param>
        /// <exception cref="NetworkAdapterException"></exception>
        internal TcpConnection(string hostname, int port, ConcurrentList<byte> unprocessedBytes)
            : this()
        {
            this._unprocessedBytes = unprocessedBytes;
            // At most two connect attempts are made; break ends the loop after the first success.
            for (uint i = 1; i <= 2; i++)
            {
                try
                {
                    this._tcpClient.Connect(hostname, port);
                    // Name takes the form "<local endpoint>-<remote endpoint>", so two connections
                    // to the same remote host differ by their local port.
                    this.Name = string.Format("{0}-{1}",
                        ((IPEndPoint)this._tcpClient.Client.LocalEndPoint).ToString(),
                        ((IPEndPoint)this._tcpClient.Client.RemoteEndPoint).ToString());
                    // Reading starts only after the connection is up and Name is set, so
                    // DataReceived handlers see the final Name.
                    StartReceiving();
                    break;
                }
                catch (SocketException socketEx)
                {
                    // Only a timeout on the first attempt is retried; any other socket error, or a
                    // timeout on the second attempt, is logged and rethrown as
                    // NetworkAdapterException.
                    if (socketEx.ErrorCode == TCP_TIMEOUT_ERROR_CODE && i < 2)
                    {
                        // The retry starts over on a new TcpClient instead of reusing the one
                        // whose connect failed.
                        this._tcpClient = new TcpClient();
                        this._logger.DebugFormat("{0}: TCP create connection timeout, tring to reconnect", this.GetType().Name);
                    }
                    else
                    {
                        this._logger.Error(string.Format("{0} failed to create a connection because of a socket exception with the error code:{1}", this.GetType().Name, socketEx.ErrorCode), socketEx);
                        throw new NetworkAdapterException("Didn't success to open a socket", socketEx);
                    }
                }
                catch (ObjectDisposedException disposedEx)
                {
                    if (i >= 2)
                    {
                        this._logger.Error(string.Format("{0} failed to send the request because of an exception", this.GetType().Name), disposedEx);
                        throw new NetworkAdapterException("Didn't success to communicate with the socket", disposedEx);
                    }
                }
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="TcpConnection"/> class.
        /// </summary>
        ~TcpConnection()
        {
            // Exceptions are swallowed here because an exception thrown from a finalizer would
            // terminate the process.
            try
            {
                if (this.IsOpen())
                {
                    this.Close();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Return the local port number
        /// </summary>
        public int LocalPort
        {
            get
            {
                return ((IPEndPoint)this._tcpClient.Client.LocalEndPoint).Port;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when new connection data has been reveived.
        /// </summary>
        public event EventHandler<ConnectionDataReceivedEventArgs> DataReceived;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts the receiving.
        /// </summary>
        private void StartReceiving()
        {
            NetworkStream stream = this._tcpClient.GetStream();
            if (stream.CanRead)
            {
                var data = new byte[1024];
                // The buffer is passed as the async state so the callback can recover the array
                // that was filled.
                stream.BeginRead(data, 0, data.Length, DataReceivedCallback, data);
            }
        }

        /// <summary>
        /// Datas the received callback.
        /// </summary>
        /// <param name="asyncResult">The result.</param>
        private void DataReceivedCallback(IAsyncResult asyncResult)
        {
            ConnectionDataReceivedEventArgs dataReceivedEventArgs = new ConnectionDataReceivedEventArgs();
            // Closed starts as true so that every early return or exception below reports the
            // connection as closed. It is cleared only after the next read has been queued.
            dataReceivedEventArgs.Closed = true;
            try
            {
                if (!this._tcpClient.Connected)
                {
                    // The finally block still runs here, so listeners are told the connection
                    // closed.
                    return;
                }

                var encodedBytes = asyncResult.AsyncState as byte[];
                NetworkStream stream = this._tcpClient.GetStream();
                int numberOfBytes = stream.EndRead(asyncResult);
                // A read of zero bytes means the remote side closed the stream.
                if (encodedBytes == null || numberOfBytes <= 0)
                {
                    this._tcpClient.Close();
                    return;
                }

                // Only the filled part of the buffer is stored, for example 300 bytes out of 1024.
                this._unprocessedBytes.AddRange(encodedBytes, numberOfBytes);
                // Each read gets a new array of the same size as the previous one (1024 bytes from
                // the first read), so the pending read never writes into the array just handed
                // over.
                var buffer = new byte[encodedBytes.Length];
                stream.BeginRead(buffer, 0, buffer.Length, DataReceivedCallback, buffer);

                // Because of using try/catch, in normal socket close we will do none of catch code below
                dataReceivedEventArgs.Closed = false;
            }
            catch (Exception)
            {
                // Any failure while ending or restarting the read closes the client, and listeners
                // see Closed = true.
                this._tcpClient.Close();
            }
            finally
            {
                // The handler is copied to a local first, so an unsubscribe between the null check
                // and the call cannot cause a null reference.
                var eventArgs = this.DataReceived;
                if (eventArgs != null)
                {
                    eventArgs(this, dataReceivedEventArgs);
                }
            }
        }

        /// <summary>
        /// Gets the name of the connection.
        /// </summary>
        /// <value>
        /// The name of the connection.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Determines whether this instance is open.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </returns>
        public bool IsOpen()
        {
            if (this._tcpClient == null || this._tcpClient.Client == null)
            {
                return false;
            }

            return this._tcpClient.Connected;
        }

        /// <summary>
        /// Closes this instance.
        /// Set it as public so sub connections can disconnect the connection
        /// </summary>
        public void Close()
        {
            if (this._tcpClient == null)
            {
                return;
            }

            try
            {
                // Both connected flags are checked, so the socket is shut down if either one still
                // reports a connection.
                if (this._tcpClient.Connected || this._tcpClient.Client.Connected)
                {
                    // Force TCP close connection
                    this._tcpClient.Client.Disconnect(true);
                    this._tcpClient.Client.Close();
                }
            }
            finally
            {
                // This runs even if Disconnect or Close throws, so the TcpClient is always
                // released.
                this._tcpClient.Close();
            }
        }

        /// <summary>
        /// Gets the tcp client network stream
        /// </summary>
        /// <returns></returns>
        public Stream GetStream()
        {
            if (this._tcpClient == null || !this._tcpClient.Connected)
            {
                // Returns null when the client is not connected, and callers must check for it.
                return null;
            }

            return this._tcpClient.GetStream();
        }

        /// <summary>
        /// Sends the commnand data.
        /// </summary>
        /// <param name="data">The data to send</param>
        /// <param name="timeout">The timeout in milliseconds</param>
        public void SendData(byte[] data, int timeout)
        {
            // The timeout is set on the socket itself, so it also applies to later sends on this
            // connection.
            this._tcpClient.Client.SendTimeout = timeout;
            this._tcpClient.Client.Send(data);
        }

        #endregion
    }
}
