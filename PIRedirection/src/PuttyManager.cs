/*
 * Starts and tracks a single PuTTY process shared through static fields: Launch starts one only
 * when none is running, Close kills it, and IsOpen and WaitForExit query it. Terminal reads _term
 * directly, and Launch attaches Terminal's PuttyExited handler when raiseEvent is true.
 */
using log4net;
using System;
using System.Diagnostics;

namespace PIRedirection
{
    public static class PuttyManager
    {
        #region members

        private static bool isInitialized;
        internal static string TerminalPath = "putty.exe";
        internal static Process _term = null;
        #endregion

        #region properties
        /// <summary>
        /// get and set if the putty initialized.
        /// </summary>
        public static bool IsInitialized
        {
            get { return isInitialized; }
            set { isInitialized = value; }
        }
        #endregion

        #region public methods
        public static void Launch(int port, bool raiseEvent = false)
        {
            
            try
            {
                // A live process is reused, so a second Launch with another port has no effect
                // until the first one exits.
                if ((_term == null) || _term.HasExited)
                {
                    _term = new Process();
                    _term.StartInfo.FileName = TerminalPath;
                    _term.StartInfo.Arguments = "-raw -P " + port + " 127.0.0.1";
                    _term.EnableRaisingEvents = raiseEvent;
                    if (raiseEvent)
                        _term.Exited += new EventHandler(Terminal.PuttyExited);
                    // Holds what Process.Start reported about starting a new process.
                    IsInitialized = _term.Start();
                }
            }
            catch (Exception e){ _term = null; Console.Out.WriteLine("could not create putty process" + e.Message); }
        }

        /// <summary>
        /// close the putty process if he is opened.
        /// </summary>
        public static void Close()
        {
            if (!_term.HasExited)
            {
                _term.Kill();
                // Waits so the process has ended before the flag is cleared.
                _term.WaitForExit();
                isInitialized = false;
            }
        }

        /// <summary>
        /// check if the putty is open or not.
        /// </summary>
        /// <returns></returns>
        public static bool IsOpen()
        {
            return (!_term.HasExited);
        }

        public static void WaitForExit()
        {
            if (_term != null)
                _term.WaitForExit();
        }
        #endregion
    }
}
