using Intel.Manageability.Redirection;

namespace PIRedirection
{
    public partial class Terminal
    {
        /// <summary>
        /// When the SOL session connects, the terminal program is started on a local proxy: what is
        /// typed goes to the host's serial console, what the host sends is shown.
        /// </summary>
        private static void SolStatusChange(object sender, SOLEventArgs e)
        {
            var sol = (IRedirectionSOL)sender;
            if (e.Status != SOLStatus.Connected || _proxy != null)
                return;
            _proxy = new TcpSocketProxy(data => sol.Send(data));
            _proxy.Start();
            sol.OnDataReceived += (s, data) => _proxy?.Send(data.Data);
            PuttyManager.Launch(_proxy.Port, true);
        }
    }
}
