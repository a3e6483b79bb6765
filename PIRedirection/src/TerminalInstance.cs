namespace PIRedirection
{
    /// <summary>
    /// The one SOL terminal of the plug-in: StartSOLSession starts it, CloseSOLAndIDERSession
    /// stops and clears it.
    /// </summary>
    public static class TerminalInstance
    {
        private static Terminal _terminal;
        private static readonly object _sync = new object();

        public static Terminal GetInstance()
        {
            lock (_sync)
                return _terminal ?? (_terminal = new Terminal());
        }

        public static void Clear()
        {
            lock (_sync)
                _terminal = null;
        }
    }
}
