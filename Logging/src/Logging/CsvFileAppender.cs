/*
 * Writes log4net events as comma-separated lines to tmplog.log, after a two-line header holding
 * the test name and description. Init must run before any event is appended, since it opens the
 * writer that Append and OnClose use.
 */
using log4net.Appender;
using log4net.Core;
using System;
using System.IO;

namespace Logging
{
    public class CsvFileAppender : AppenderSkeleton
    {
        /// <summary>
        /// Static, so every instance in the process shares this one lock around its writer.
        /// </summary>
        public static object LogLock = new object();

        private StreamWriter _logfile;

        public int MessagesCount { get; private set; }

        public string TestName { get; set; }

        public string TestDescription { get; set; }

        public string Directory { get; set; }

        public string FileName
        {
            get { return Path.Combine(Directory, "tmplog.log"); }
        }

        public void Init()
        {
            lock (LogLock)
            {
                _logfile = File.CreateText(Path.Combine(Directory, "tmplog.log"));
                _logfile.AutoFlush = true;
                _logfile.WriteLine(TestName);
                // Carriage returns are dropped and line feeds stored as a literal \n so the
                // description stays on the second line.
                _logfile.WriteLine(TestDescription.Replace("\r", "").Replace("\n", @"\n"));
                MessagesCount = 0;
            }
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            LogMsg msg = loggingEvent.MessageObject as LogMsg;
            if (msg == null)
            {
                // Events without a LogMsg get an id from the binary timestamp; a message object
                // that is not a string is rendered to text.
                msg = new LogMsg() { Id = "APPLICATION:" + loggingEvent.TimeStamp.ToBinary(), message = loggingEvent.RenderedMessage, userMessage = false };
            }
            LogMsg logMessage = msg;
            lock (LogLock)
            {
                // MessagesCount counts only rows actually written to a writable stream.
                if (_logfile.BaseStream.CanWrite)
                {
                    // Row layout: id with commas as &comma, user flag, level name, level value,
                    // timestamp to hundredths of a second, then the message with line breaks
                    // escaped like the description.
                    _logfile.WriteLine("{0},{1},{2},{3},{4},{5}",
                        logMessage.Id.Replace(",", "&comma"),
                        logMessage.userMessage,
                        loggingEvent.Level.Name,
                        loggingEvent.Level.Value,
                        loggingEvent.TimeStamp.ToString("dd-MM-yyyy HH:mm:ss.ff"),
                        logMessage.message.Replace("\r", "").Replace("\n", @"\n"));
                    MessagesCount++;
                }
            }
        }

        protected override void OnClose()
        {
            lock (LogLock)
                _logfile.Close();
        }
    }
}
