using Intel.Manageability.Redirection;

namespace PIRedirection
{
    public partial class RedirectionTerminal
    {
        /// <summary>
        /// When the SOL session connects, the terminal program is started on a local proxy to the
        /// host's serial console; when the session drops while the terminal is open, the terminal is
        /// closed and the drop remembered.
        /// </summary>
        private void _solStatusChange(object sender, SOLEventArgs e)
        {
            var sol = (IRedirectionSOL)sender;
            if (e.Status == SOLStatus.Connected && _proxy == null)
            {
                _proxy = new TcpSocketProxy(data => sol.Send(data));
                _proxy.Start();
                sol.OnDataReceived += (s, data) => _proxy?.Send(data.Data);
                PuttyManager.Launch(_proxy.Port);
            }
            else if (e.Status == SOLStatus.Disconnected && IsOpen())
            {
                _connectionHadDropped = true;
                PuttyManager.Close();
            }
        }
    }
}
