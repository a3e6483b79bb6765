using System;
using System.Net;
using System.Net.Sockets;
using Utils.Exceptions;
using log4net;

namespace PIRedirection
{
    /// <summary>
    /// A one time use TcpListener to use as a proxy to redirect all traffic to/from terminal host/network
    /// If this listener is started it will purposely be connected to a terminal process like PuTTY.
    /// Any host/network input will be sent to the terminal via this listener. Any terminal output will
    /// be call the writeDelegate parameter supplied to the class constructor.
    /// </summary>
    internal class TcpSocketProxy:IDisposable
    {
        #region consts
        /// <summary>
        /// Size of the receive buffer; one read hands at most 256 bytes to the write delegate.
        /// </summary>
        private const int MAX_PUTTY_RESPONSE_BYTES = 256;

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TcpSocketProxy));
        #endregion

        #region members

        private TcpListener _listener;
        private TcpClient _client;
        private readonly byte[] _buf;

        private readonly Action<byte[]> _writeDelegate;

        #endregion

        #region properties

        /// <summary>
        /// This returns 0 until Start binds the listener and again after Stop; the OS picks the
        /// real port.
        /// </summary>
        public int Port
        {
            get
            {
                var port = 0;
                if (_listener != null)
                {
                    var endpoint = _listener.LocalEndpoint as IPEndPoint;
                    if (endpoint != null)
                        port = endpoint.Port;
                }

                return port;
            }
        }

        #endregion

        #region ctors

        public TcpSocketProxy(Action<byte[]> writeDelegate)
        {
            _buf = new byte[MAX_PUTTY_RESPONSE_BYTES];
            if (writeDelegate == null)
                throw new ArgumentNullException("writeDelegate");

            _writeDelegate = writeDelegate;
        }

        #endregion

        #region methods

        public void Start()
        {
            // Port 0 lets the OS choose a free port; read it back through Port.
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();

            // Listen for incoming connection; this must be asynchronous
            _listener.BeginAcceptTcpClient(_listenerAsyncCallback, null);
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Stop();
                _listener = null;
            }

            if (_client != null)
            {
                _client.Close();
                _client = null;
            }
        }

        /// <summary>
        /// Sends data buffer to terminal
        /// </summary>
        /// <param name="buf"></param>
        public void Send(byte[] buf)
        {
            // Data sent before the terminal connects, or after Stop, is dropped without error.
            if ((_client == null) || (buf == null))
                return;

            try
            {
                _client.GetStream().Write(buf, 0, buf.Length);
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(_debugLog);
            }
        }
        #region async methods

        private void _listenerAsyncCallback(IAsyncResult ar)
        {
            try
            {
                // This can run after Stop has set _listener to null; the exception from that is
                // logged and ignored.
                _client = _listener.EndAcceptTcpClient(ar);
                _client.GetStream().BeginRead(_buf, 0, MAX_PUTTY_RESPONSE_BYTES, _receiveAsyncCallback, _client);
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(_debugLog);
            }
        }

        private void _receiveAsyncCallback(IAsyncResult ar)
        {
            var client = (TcpClient)ar.AsyncState;
            try
            {
                var stream = client.GetStream();
                var numRead = stream.EndRead(ar);

                // Remote endpoint closed connection
                if (numRead == 0)
                {
                    Stop();
                    return;
                }

                // The shared buffer is reused by the next read, so each delegate call gets its own
                // copy of exactly numRead bytes.
                var buf = new byte[numRead];
                Array.Copy(_buf, buf, numRead);

                // Redirect output to the output console
                _writeDelegate(buf);

                // The next read is issued only after the delegate returns, which keeps receives in
                // order and never overlapping.
                stream.BeginRead(_buf, 0, MAX_PUTTY_RESPONSE_BYTES, _receiveAsyncCallback, client);
            }
            catch(Exception e)
            {
                e.ReportToDebugLog(_debugLog);
            }
        }
        #endregion

        public void Dispose()
        {
            Stop();
        }
        #endregion
    }
}
