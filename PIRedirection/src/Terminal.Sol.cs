using Intel.Manageability.Redirection;

namespace PIRedirection
{
    public partial class Terminal
    {
        /// <summary>
        /// When the SOL session connects, the terminal program is started on a local proxy: what is
        /// typed goes to the host's serial console, what the host sends is shown. When it ends, the
        /// terminal no longer follows the session, so a later session is not shown twice.
        /// </summary>
        private static void SolStatusChange(object sender, SOLEventArgs e)
        {
            var sol = (IRedirectionSOL)sender;
            if (e.Status == SOLStatus.Disconnected)
            {
                sol.OnDataReceived -= SolDataReceived;
                UnsubscribeSOLEvent();
            }
            else if (e.Status == SOLStatus.Connected && _proxy == null)
            {
                _proxy = new TcpSocketProxy(data => sol.Send(data));
                _proxy.Start();
                sol.OnDataReceived += SolDataReceived;
                PuttyManager.Launch(_proxy.Port, true);
            }
        }

        private static void SolDataReceived(object sender, SOLEventArgs e)
        {
            _proxy?.Send(e.Data);
        }
    }
}
