using System;
using System.IO;

namespace InstallerUtils
{
    /// <summary>
    /// Log of the installer custom actions: each line is appended, with its time, to Installer.log
    /// in the temp folder, so a silent install leaves a trace of every step.
    /// </summary>
    public class InstallerLogger
    {
        private static readonly InstallerLogger instance = new InstallerLogger();
        private readonly object sync = new object();

        private InstallerLogger()
        {
            LogFile = Path.Combine(Path.GetTempPath(), "Installer.log");
        }

        public static InstallerLogger Instance
        {
            get { return instance; }
        }

        public string LogFile { get; private set; }

        public void Info(string message)
        {
            Write("INFO", message);
        }

        public void Error(Exception ex)
        {
            Write("ERROR", ex.ToString());
        }

        private void Write(string level, string message)
        {
            lock (sync)
            {
                try
                {
                    File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
                }
                catch (IOException)
                {
                    // A log that cannot be written must not stop the installation.
                }
            }
        }
    }
}
