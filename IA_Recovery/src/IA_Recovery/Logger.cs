namespace IA_Recovery
{
    using System.Text;

    /// <summary>
    /// The tool's own log of a run: the collectors, the clearing and the restart add their
    /// entries (from several threads), /ClearLogs prints it and InternalLog.log keeps it.
    /// </summary>
    class Logger
    {
        private static readonly Logger instance = new Logger();
        private readonly StringBuilder entries = new StringBuilder();

        private Logger() { }

        public static Logger Instance
        {
            get { return instance; }
        }

        public void AddEntry(string entry)
        {
            lock (entries)
            {
                entries.Append(entry);
                if (entries.Length > 0 && entries[entries.Length - 1] != '\n')
                {
                    entries.Append('\n');
                }
            }
        }

        public string getLog()
        {
            lock (entries)
            {
                return entries.ToString();
            }
        }
    }
}
