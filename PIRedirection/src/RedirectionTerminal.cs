/*
 * Runs a serial-over-LAN terminal session against a manageability instance. Start enables the SOL
 * and IDER listeners, points PuttyManager at the terminal executable, subscribes to SOL status
 * changes and starts SOL. WaitForTerminalToBeClosed polls the terminal until it closes, times out,
 * or a stop or pause request arrives, and WaitForUserAction turns that outcome into a logged
 * result. Stop tears everything down and can be called more than once, so Dispose simply calls it.
 */
using System;
using System.Text;
using System.Threading;
using Intel.Manageability;
using Intel.Manageability.Redirection;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using log4net;

#pragma warning disable 1591

namespace PIRedirection
{
    public partial class RedirectionTerminal : IDisposable
    {
        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(RedirectionTerminal));
        /// <summary>
        /// Milliseconds CloseListeners sleeps before disabling the interfaces.
        /// </summary>
        private const int DELAY_BEFORE_LESTENERS_RELEASE = 3000;
        private IAMTInstance _amt;
        /// <summary>
        /// Polling limit in milliseconds (180000, about three minutes) for
        /// WaitForTerminalToBeClosed.
        /// </summary>
        private const int TERMINAL_CLOSER_TIMEOUT = 180000;
        private string _terminalPath;
        /// <summary>
        /// Decides whether a finished wait reports ConnectionDropped or User.
        /// </summary>
        private bool _connectionHadDropped;
        private TcpSocketProxy _proxy;

        public enum TerminalClosedResultType
        {
            User,
            ConnectionDropped,
            PauseOrAbort,
            AlreadyClosed
        }

        /// <summary>
        /// Each loop pass waits up to 250 ms on stopEvent and then sleeps 250 ms, so the counter
        /// advances by 500 per pass and reaches the 180000 limit after 360 passes. Because WaitOne
        /// runs before pause is tested, a pause still costs one 250 ms wait before Stop is called.
        /// If the loop ends by timeout while the terminal is still open, the result depends only on
        /// _connectionHadDropped.
        /// </summary>
        internal TerminalClosedResultType WaitForTerminalToBeClosed(bool pause, AutoResetEvent stopEvent)
        {
            bool isOpen = this.IsOpen();
            int sec = 0;

            if (!isOpen) {
                return TerminalClosedResultType.AlreadyClosed;
            }

            while (isOpen && sec < TERMINAL_CLOSER_TIMEOUT) {
                if (stopEvent.WaitOne(250, false) || pause) {
                    this.Stop();
                    return TerminalClosedResultType.PauseOrAbort;
                }
                isOpen = this.IsOpen();
                Thread.Sleep(250);
                sec += 500;
            }

            if (!this._connectionHadDropped) {
                return TerminalClosedResultType.User;
            }
            return TerminalClosedResultType.ConnectionDropped;
        }

        /// <summary>
        /// terminalPath may be null or empty; then Start and StartPutty set up no terminal and
        /// attach no status handler.
        /// </summary>
        public RedirectionTerminal(IAMTInstance amt, string terminalPath)
        {
            if (amt == null)
            {
                throw new ArgumentNullException("amt");
            }

            _amt = amt;
            _terminalPath = terminalPath;
        }


        public void Start()
        {
            // Listeners are enabled first; if that throws, no terminal is configured and SOL is
            // not started.
            OpenListeners(_amt);
            _startTerminal();
            _amt.RedirectionSOL.StartSOL();
        }


        public void Stop()
        {
            if (_amt != null)
            {
                // Sessions are stopped before the status handler is removed and the listeners are
                // disabled, and _amt is cleared so a second Stop skips this block. A failure to
                // stop them is only logged, so the rest of the cleanup still runs.
                try {
                    StopSessions(_amt);
                }
                catch (Exception err) {
                    _logger.Error(err.ToString());
                }
                _amt.RedirectionSOL.OnStatusChange -= new System.EventHandler<Intel.Manageability.Redirection.SOLEventArgs>(_solStatusChange);
                CloseListeners(_amt);
                _amt = null;
            }

            // The proxy is released and nulled here so a repeated Stop does nothing more.
            if (_proxy != null)
            {
                _proxy.Stop();
                _proxy = null;
            }

            if (PuttyManager.IsInitialized)
            {
                // The flag is cleared before Close, so IsOpen and WaitForExit stop using
                // PuttyManager from this point on.
                PuttyManager.IsInitialized = false;
                Thread.Sleep(100);
                PuttyManager.Close();
            }
        }

        public bool IsOpen()
        {
            if (!PuttyManager.IsInitialized) {
                return false;
            }
            return PuttyManager.IsOpen();
        }

        public void WaitForExit()
        {
            if (PuttyManager.IsInitialized) {
                PuttyManager.WaitForExit();
            }
        }

        /// <summary>
        /// SOL is stopped before IDER; an exception from the SOL call leaves IDER running.
        /// </summary>
        internal static void StopSessions(IAMTInstance amt)
        {
            amt.RedirectionSOL.StopSOL();
            amt.RedirectionIDER.StopIDER();
        }

        //
        //Prevents ME from attempting to connect with redirection features until the active state is detected again by the tool.
        //Since the tool would be scanning the ME during this interim time, if we don't close the listeners, this would enable
        //redirection features and the WaitForState function would return immediately without us completing the Boot actions.
        //
        internal static void CloseListeners(IAMTInstance amt)
        {
            // Errors here are logged and not rethrown, so Stop continues even when the interfaces
            // cannot be disabled.
            Thread.Sleep(DELAY_BEFORE_LESTENERS_RELEASE);
            try {
                ((IRedirectionAdmin)amt.RedirectionSOL).SetInterfaceState(false);
                ((IRedirectionAdmin)amt.RedirectionIDER).SetInterfaceState(false);
            }
            catch (Exception err) {
                _logger.Error(err.ToString());
            }
            
        }

        /// <summary>
        /// Both interfaces are enabled and then read back; if either reads false, it throws even
        /// though the set calls succeeded. Errors from the set calls are wrapped with the inner
        /// exception kept.
        /// </summary>
        internal static void OpenListeners(IAMTInstance amt)
        {
            try {
                ((IRedirectionAdmin)amt.RedirectionSOL).SetInterfaceState(true);
                ((IRedirectionAdmin)amt.RedirectionIDER).SetInterfaceState(true);
            }
            catch (Exception err) {
                throw new Exception("Failed to enable SOL-IDER listeners", err);
            }

            if ((!((IRedirectionAdmin)amt.RedirectionSOL).GetInterfaceState()) || (!((IRedirectionAdmin)amt.RedirectionIDER).GetInterfaceState())) {
                throw new Exception("Failed to enable SOL-IDER listeners");
            }
        }

        private void _startTerminal()
        {
            if (String.IsNullOrEmpty(_terminalPath))
            {
                return;
            }
            // No separator is inserted, so the resolved path must already end with one; for
            // example, a folder that resolves to "C:\tools\" gives "C:\tools\putty.exe".
            StringBuilder tPath = new StringBuilder();
            tPath.Append(AppConfig.GetAbsolutePath(_terminalPath));
            tPath.Append("putty.exe");


            PuttyManager.TerminalPath = tPath.ToString();

            // Stop removes this handler; unsubscribing a delegate that was never added has no
            // effect.
            _amt.RedirectionSOL.OnStatusChange += new System.EventHandler<Intel.Manageability.Redirection.SOLEventArgs>(_solStatusChange);
        }

        public void StartPutty()
        {
            _startTerminal();
        }

        /// <summary>
        /// Returns true when the user closed the window or aborted, and false when the connection
        /// dropped or the terminal was already closed. An enum value not handled here throws.
        /// </summary>
        public bool WaitForUserAction(ref IResultLogger logger, TerminalClosedResultType userClosedTheTerminal)
        {
            logger.LogAction("Waiting for the user");
            switch (userClosedTheTerminal)
            {
                case TerminalClosedResultType.User:
                    logger.LogResult("The user had closed the console window");
                    return true;
                case TerminalClosedResultType.ConnectionDropped:
                    logger.LogResult("Redirection connection was dropped. Closing Putty");
                    return false;
                case TerminalClosedResultType.PauseOrAbort:
                    logger.LogResult("The action was aborted by the user");
                    return true;
                case TerminalClosedResultType.AlreadyClosed:
                    logger.LogResult("The Terminal is already closed");
                    return false;
                default:
                    throw new Exception("Missing implementation for RedirectionTerminal enum: " + userClosedTheTerminal.ToString());
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stop nulls _amt and _proxy and clears PuttyManager's flag, so disposing after an
                // explicit Stop repeats no teardown.
                Stop();
            }
        }

        #endregion
    }
}
