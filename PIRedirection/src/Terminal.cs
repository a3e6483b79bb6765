/*
 * Couples a PuTTY console to the AMT Serial-over-LAN session and tears it all down. State lives in
 * static fields shared by all instances: StartPutty sets PuttyManager's executable path, takes the
 * pooled AMT instance and subscribes to its SOL status changes. Stop can be reached from a
 * notification event, from PuTTY exiting or by a direct call. It stops SOL and IDER redirection,
 * stops the proxy and closes PuTTY, and can run again because each step checks its own state
 * first.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using ConfigMe.DataStructure.Blocks;
using Utils.Configuration;
using System.Text;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using System.Threading;
using log4net;
using log4net.Config;
using Utils.ResultsLog;
using Intel.Manageability.Redirection;

namespace PIRedirection
{
    public partial class Terminal : StoppableTB
    {
        private static ILog _logger = LogManager.GetLogger(typeof(Terminal));
        private static Intel.Manageability.IAMTInstance _amt;
        private static TcpSocketProxy _proxy;
        public Terminal()
        {
            // Every instance adds its own handler, so each Terminal that has been created calls
            // Stop on a notification.
            Notifications.NotifyEvent += new EventHandler<NotifyEventArgs>(Notifications_NotifyEvent);
        }

        public void Notifications_NotifyEvent(object sender, NotifyEventArgs e)
        {
            Stop();
        }
        
        public void StartPutty(MeBlock ConfigMeBlock, string terminalPath)
        {
            var puttyPath = new StringBuilder();
            // putty.exe is appended directly to the absolute path, with no separator added here.
            puttyPath.Append(AppConfig.GetAbsolutePath(terminalPath));
            puttyPath.Append("putty.exe");
            PuttyManager.TerminalPath = puttyPath.ToString();
            _amt = AmtPool.GetInstance(ConfigMeBlock);
            _amt.RedirectionSOL.OnStatusChange += new EventHandler<SOLEventArgs>(SolStatusChange);

        }

        public static void Stop()
        {
            try
            {
                // The order is to stop SOL and IDER, then turn off both interfaces; a failure in
                // these steps is logged and the proxy and terminal cleanup still runs.
                if (_amt != null)
                {
                    try
                    {
                        _amt.RedirectionSOL.StopSOL();
                        _amt.RedirectionIDER.StopIDER();
                        _amt.RedirectionIDER.SetInterfaceState(false);
                        _amt.RedirectionSOL.SetInterfaceState(false);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex.ToString());
                    }
                    // Cleared even when a step failed, so a repeated Stop skips the AMT steps.
                    _amt = null;
                }

                if (_proxy != null)
                {
                    // A handler removed as a new delegate still matches the one added, because
                    // delegates compare equal by target and method. There is no terminal when
                    // it could not be started.
                    if (PuttyManager._term != null)
                        PuttyManager._term.Exited -= new EventHandler(PuttyExited);
                    _proxy.Stop();
                    _proxy = null;
                }

                if (PuttyManager.IsInitialized)
                {
                    PuttyManager.IsInitialized = false;
                    Thread.Sleep(100);
                    PuttyManager.Close();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }

        }
        /// <summary>
        /// The handler PuttyManager.Launch attaches when raiseEvent is true, so closing PuTTY
        /// triggers the full teardown.
        /// </summary>
        public static void PuttyExited(object sender, EventArgs e)
        {
            Stop();
        }
        private static bool IsOpen()
        {
            // PuttyManager.IsOpen reads the process directly, so the flag is checked first.
            if (!PuttyManager.IsInitialized)
                return false;
            return PuttyManager.IsOpen();
        }
        private static void UnsubscribeSOLEvent()
        {
            // Needs _amt to be set by StartPutty and not yet cleared by Stop.
            _amt.RedirectionSOL.OnStatusChange -= new EventHandler<SOLEventArgs>(SolStatusChange);
        }
    }
}
