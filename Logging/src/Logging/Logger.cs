/*
 * Wraps two named log4net loggers behind a singleton that is created on first use. Flow messages
 * go to the FlowLogger logger and internal ones to ApplicationLogger, each wrapped in a LogMsg
 * that carries an Id and a user flag. The Initialize methods attach appenders to FlowLogger at
 * runtime, one in-memory observable appender for a UI driven by a Dispatcher and one CSV file
 * appender, and copy the shared _level into the repository. FinalizeCsvLogger closes the CSV
 * appender and turns its file into HTML and XML logs; XmlLogAppender reads that CSV back through
 * ConstructLoggingEvent. FilterLevel should be set before initializing, and the UI appender must
 * exist before it is removed.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using log4net.Repository;
using HtmlAppender;
using System.Globalization;
using System.Xml.Serialization;

namespace Logging
{
    /// <summary>
    /// Payload handed to log4net as the message object; XmlLogAppender casts MessageObject back to
    /// this type so it can group messages by Id.
    /// </summary>
    public class LogMsg
    {
        public string message;
        public string Id;
        public bool userMessage;

        /// <summary>
        /// Renders the Id up to its first colon, then a colon and the message. For example, Id
        /// "Step1:637" with message "done" gives "Step1:done". An Id with no colon is used whole, a
        /// null Id yields the bare message, and a null message yields an empty string whatever the
        /// Id.
        /// </summary>
        public override string ToString()
        {
            if (message == null) return "";                   
            if (Id!=null)
            {
                int index = Id.IndexOf(':');
                if (index < 0) index = Id.Length;
                return Id.Substring(0, index) + ":" + message;
            }            
            return message;
        }
    }
    public class Logger
    {
        public const string TEST_LOGGER_NAME = "FlowLogger";
        private const string APP_LOGGER_NAME = "ApplicationLogger";

        #region Static members
        const string SPACE = " ";
        const string ERROR = "Error:";
        const string WARN = "Warning:";

        /// <summary>
        /// Both loggers are fetched once from the default repository; appenders added at runtime
        /// hang off FlowLogger only, and ApplicationLogger is not beneath it, so its events never
        /// reach them.
        /// </summary>
        private static readonly ILog _testLogger = LogManager.GetLogger(TEST_LOGGER_NAME);
        private static readonly ILog _appLogger = LogManager.GetLogger(APP_LOGGER_NAME);

        /// <summary>
        /// Set by the first GetInstace call and returned by every later one.
        /// </summary>
        static Logger _instance;

       
        private CsvFileAppender _csvAppender;
        private ObservableMemoryAppender _observableMemoryAppender;

        #endregion

        /// <summary>
        /// Maps by equality against the five standard log4net levels; any other level, such as a
        /// custom one or Level.All, falls back to Debug.
        /// </summary>
        public static MessageLevel ConvertToMessageLevel(Level level)
        {
            if (level == Level.Debug)
                return MessageLevel.Debug;
            if (level == Level.Error)
                return MessageLevel.Error;
            if (level == Level.Fatal)
                return MessageLevel.Fatal;
            if (level == Level.Info)
                return MessageLevel.Info;
            if (level == Level.Warn)
                return MessageLevel.Warn;

            return MessageLevel.Debug;
        }

        /// <summary>
        /// Inverse of ConvertToMessageLevel; the default branch is reached only by a MessageLevel
        /// value outside the five named members, and Level.All then lets everything through.
        /// </summary>
        public static Level ConvertToLevel(MessageLevel value)
        {
            switch (value)
            {
                case MessageLevel.Debug:
                    return Level.Debug;
                case MessageLevel.Error:
                    return Level.Error;
                case MessageLevel.Fatal:
                    return Level.Fatal;
                case MessageLevel.Info:
                    return Level.Info;
                case MessageLevel.Warn:
                    return Level.Warn;
                default:
                    return Level.All;
            }
        }
        /// <summary>
        /// Shared threshold, copied into the repository by the Initialize methods and checked
        /// directly by LogToApplicationLog. Changing FilterLevel later takes effect in that check
        /// at once, but in the repository levels only when an Initialize method runs again.
        /// </summary>
        private Level _level = Level.Debug;
        public MessageLevel FilterLevel
        {
            get { return ConvertToMessageLevel(_level); }
            set { _level = ConvertToLevel(value); }
        }

        /// <summary>
        /// Separate from FilterLevel: it filters only what the observable collection shows, not
        /// what is logged. It reads Debug and ignores writes while no UI appender exists.
        /// </summary>
        public MessageLevel UiFilterLevel
        {
            get => _observableMemoryAppender != null ? ConvertToMessageLevel(_observableMemoryAppender.FilterLevel) : MessageLevel.Debug;
            set
            {
                if (_observableMemoryAppender != null)
                    _observableMemoryAppender.FilterLevel = ConvertToLevel(value);
            }
        }

        /// <summary>
        /// Without a UI appender each read returns a new empty collection, so a view bound to it
        /// before InitializeUiObservableLogger never sees later events.
        /// </summary>
        public ObservableCollection<LoggingEvent> ObservableAppenderLoggedEvents => _observableMemoryAppender != null
            ? _observableMemoryAppender.LoggedEvents
            : new ObservableCollection<LoggingEvent>();

        /// <summary>
        /// Unfiltered history of the UI appender; assigning a list replaces it and rebuilds the
        /// filtered view.
        /// </summary>
        public IList<LoggingEvent> AllLoggedEvents
        {
            get => _observableMemoryAppender != null
            ? _observableMemoryAppender.AllLoggedEvents
            : new List<LoggingEvent>();
            set { if (_observableMemoryAppender != null) _observableMemoryAppender.AllLoggedEvents = value; }
        }

        public static Logger GetInstace()
        {
            return _instance ?? (_instance = new Logger());
        }

        private Logger()
        {
        }

        /// <summary>
        /// Loads log4net settings from the application configuration, then forces the root level to
        /// _level, overriding whatever level the configuration set.
        /// </summary>
        public void InitializeConfigLoggers()
        {
            log4net.Config.XmlConfigurator.Configure();

            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.Level = _level;
            hierarchy.Configured = true;
        }

        /// <summary>
        /// A null dispatcher means the calling thread's dispatcher; nothing happens until the UI
        /// appender exists.
        /// </summary>
        public void SetUiDispatcher(Dispatcher dispatcher)
        {
            if (_observableMemoryAppender != null)
                _observableMemoryAppender.Dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// With a null dispatcher the appender binds to the calling thread's dispatcher, so call it
        /// from the UI thread in that case; events logged on other threads are then marshalled to
        /// that dispatcher.
        /// </summary>
        public void InitializeUiObservableLogger(Dispatcher dispatcher = null)
        {
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            _observableMemoryAppender = new ObservableMemoryAppender()
            {
                Dispatcher= dispatcher ?? Dispatcher.CurrentDispatcher
        };
            // ActivateOptions runs before the appender is attached, as log4net expects for
            // appenders built in code.
            _observableMemoryAppender.ActivateOptions();

            log4net.Repository.Hierarchy.Logger root = (log4net.Repository.Hierarchy.Logger)hierarchy.GetLogger(TEST_LOGGER_NAME);

            root.AddAppender(_observableMemoryAppender);

            // Only the root gets _level here; FlowLogger keeps any level of its own, such as one
            // set by InitializeCsvLogger, because log4net uses a logger's own level before
            // inheriting.
            hierarchy.Root.Level = _level;
            hierarchy.Configured = true;
        }

        /// <summary>
        /// Must follow InitializeUiObservableLogger. The appender is detached from FlowLogger
        /// first, then its lists are emptied and it is closed.
        /// </summary>
        public void RemoveUiObservableLogger()
        {
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            log4net.Repository.Hierarchy.Logger root =
                (log4net.Repository.Hierarchy.Logger)hierarchy.GetLogger(TEST_LOGGER_NAME);
            root.RemoveAppender(_observableMemoryAppender);

            _observableMemoryAppender.Clear();
            _observableMemoryAppender.Close();
        }

        /// <summary>
        /// Attaches a new CSV appender to FlowLogger and gives FlowLogger its own level from
        /// _level. Init is called last, after the appender is attached and the repository is marked
        /// configured.
        /// </summary>
        public void InitializeCsvLogger(string testName, string testDesc, string logDirectory = "")
        {
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            _csvAppender = new CsvFileAppender{TestName = testName, TestDescription = testDesc, Directory= logDirectory };
            _csvAppender.ActivateOptions();

            log4net.Repository.Hierarchy.Logger root = (log4net.Repository.Hierarchy.Logger)hierarchy.GetLogger(TEST_LOGGER_NAME);

            root.AddAppender(_csvAppender);
            root.Level = _level;

            hierarchy.Configured = true;
            _csvAppender.Init();
        }

        /// <summary>
        /// Closes the CSV appender, builds the HTML log from its file and message count, then
        /// builds the XML log from the same CSV, named after the HTML file. A failure in either
        /// conversion goes to the application log and does not stop the other. Returns the HTML
        /// file name, or null if no CSV appender is active or the HTML step failed.
        /// </summary>
        public string FinalizeCsvLogger()
        {
            string htmlFileName=null;
            if (_csvAppender != null)
            {
                _csvAppender.Close();

                try
                {
                    htmlFileName=HtmlAppender.HtmlLogAppender.CreateHtmlLog(_csvAppender.FileName, _csvAppender.MessagesCount);
                }
                catch (Exception ex)
                {
                    LogToApplicationLog(MessageLevel.Error, $"Error creating HTML log: {ex.Message}\n{ex.StackTrace}");
                }
                try
                {
                    // A null htmlFileName makes CreateXmlLog name the XML parts after the CSV's
                    // first line instead.
                    XmlLogAppender.CreateXmlLog(_csvAppender.FileName, htmlFileName);
                }
                catch (Exception ex)
                {
                    LogToApplicationLog(MessageLevel.Error, $"Error creating XML log: {ex.Message}\n{ex.StackTrace}");
                }
                // Cleared so that a repeated call does nothing and returns null.
                _csvAppender = null;
            }
            return htmlFileName;
        }

        /// <summary>
        /// Parses one CSV record back into an event. Its fields are the Id (commas escaped as
        /// &amp;comma), the user flag, the level name, the level value, a dd-MM-yyyy HH:mm:ss.ff
        /// timestamp, then the message. Fewer than five fields, or a bad flag, number or timestamp,
        /// throw.
        /// </summary>
        public static LoggingEvent ConstructLoggingEvent(string line) 
        {
            var strs = line.Split(',');

            // The message follows the fifth comma and may itself contain commas.

            int commaIndex = 0;

            for (int i = 0; i < 5; i++)
            {
                // Each search starts one past the previous comma, so after five passes commaIndex
                // sits on the fifth comma. For example, "A:1,True,INFO,40000,<time>,hi, there"
                // yields the text "hi, there".
                commaIndex = line.IndexOf(',', commaIndex + 1);
            }

            string text = "";
            // A line that ends at the fifth comma keeps an empty message; literal backslash-n
            // sequences become real newlines.
            if (commaIndex < line.Length - 1)
            {
                text = line.Substring(commaIndex + 1).Replace("\\n","\n");
            }

            LogMsg lmsg = new LogMsg()
            {
                Id = strs[0].Replace("&comma", ","),
                message = text,
                userMessage=bool.Parse(strs[1])
            };

            // The Level is rebuilt from the stored value and name, so comparisons by value behave
            // as they did for the original event.
            var loggingEventData = new LoggingEventData
            {
                Level = new Level(int.Parse(strs[3]), strs[2]),
                Message = lmsg.ToString(),
                TimeStamp = DateTime.ParseExact(strs[4], "dd-MM-yyyy HH:mm:ss.ff", CultureInfo.InvariantCulture)
            };
            var evt = new LoggingEvent(loggingEventData);

            // Setting msg - c'mon log4net....

            FieldInfo info = typeof(LoggingEvent).GetField("m_message", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetField);
            // LoggingEventData has no slot for the message object, so the private field is set
            // directly. XmlLogAppender.Append reads MessageObject as a LogMsg and would otherwise
            // fall back to a timestamp Id, losing the grouping.
            info.SetValue(evt, lmsg);

            return evt;
        }

        /// <summary>
        /// Writes to ApplicationLogger with an Id made of a colon plus the current time, so the
        /// rendered text is ":" followed by the message.
        /// </summary>
        public void LogToApplicationLog(MessageLevel level, string message, params object[] param)
        {
            // Formatting is applied only when arguments are given, so braces in a bare message are
            // kept as they are.
            object msg = ((param == null) || (param.Length == 0)) ? message : string.Format(message, param);

            msg = new LogMsg()
            {
                message = (string)msg,
                Id = ":" + DateTime.Now.ToBinary(),
                userMessage = false
            };

            // Drops messages below _level by log4net value. For example, with FilterLevel Info
            // (40000) a Debug call (30000) returns here.
            if (_level.Value > ConvertToLevel(level).Value) return;

            switch (level)
            {
                case MessageLevel.Debug:
                    _appLogger.Debug(msg);
                    break;
                case MessageLevel.Error:
                    _appLogger.Error(msg);
                    break;
                case MessageLevel.Fatal:
                    _appLogger.Fatal(msg);
                    break;
                case MessageLevel.Info:
                    _appLogger.Info(msg);
                    break;
                case MessageLevel.Warn:
                    _appLogger.Warn(msg);
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }
    

    /// <summary>
    /// Unlike LogToApplicationLog, this applies no threshold of its own; filtering is left to the
    /// levels on FlowLogger and the root. Messages that share a msgId are grouped into one action
    /// by XmlLogAppender.
    /// </summary>
    private void LogMessage(MessageLevel level, bool userMessage, string message, string msgId, params object[] param)
        {
            message = message ?? string.Empty;
            object msg = ((param == null) || (param.Length == 0)) ? message : string.Format(message, param);

            // Generate unique element for global scope messages

            if (string.IsNullOrEmpty(msgId))
            {
                // Each call without an Id gets a time-based one, so every such message forms its
                // own APPLICATION action in the XML log.
                msgId = "APPLICATION:"+DateTime.Now.ToBinary();
            }
            msg = new LogMsg()
            {
                message = (string)msg,
                Id = msgId,
                userMessage = userMessage
            };

            switch (level)
            {
                case MessageLevel.Debug:
                    _testLogger.Debug(msg);
                    break;
                case MessageLevel.Error:
                    _testLogger.Error(msg);
                    break;
                case MessageLevel.Fatal:
                    _testLogger.Fatal(msg);
                    break;
                case MessageLevel.Info:
                    _testLogger.Info(msg);
                    break;
                case MessageLevel.Warn:
                    _testLogger.Warn(msg);
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        public void LogMessage(MessageLevel level, string message, string msgId, params object[] param)
        {
            LogMessage(level, false, message, msgId, param);            
        }

        public void LogUserMessage(MessageLevel level, string message, string msgId, params object[] param)
        {
            LogMessage(level, true, message, msgId, param);
        }
        public void LogInfoMessage(string message, string inst, params object[] param)
        {
            LogMessage(MessageLevel.Info, message, inst, param);
        }

        public void LogDebugMessage(string message, string inst, params object[] param)
        {
            LogMessage(MessageLevel.Debug, message, inst, param);
        }

        public void LogErrorMessage(string message, string inst, params object[] param)
        {
            LogMessage(MessageLevel.Error, message, inst, param);
        }

        public void LogFatalMessage(string message, string inst, params object[] param)
        {
            LogMessage(MessageLevel.Fatal, message, inst, param);
        }

        public void LogWarnMessage(string message, string inst, params object[] param)
        {
            LogMessage(MessageLevel.Warn, message, inst, param);
        }

        public void LogWarnMessage(string message)
        {
            // With WARN as the Id, the message renders as "Warning:" plus the space-prefixed text,
            // for example "Warning: disk low". All such messages share one Id and therefore one
            // action in the XML log.
            LogMessage(MessageLevel.Warn, SPACE + message, WARN);
        }

        public void LogErrorMessage(string message)
        {
            LogMessage(MessageLevel.Error, SPACE + message, ERROR);
        }

        public void LogFatalMessage(string message)
        {
            // Fatal messages reuse the ERROR Id, so they render and group like LogErrorMessage
            // output.
            LogMessage(MessageLevel.Fatal, SPACE + message, ERROR);
        }
    }

    /// <summary>
    /// Memory appender that keeps every event in _loggedEvents and mirrors those at or above
    /// _filterLevel into an ObservableCollection. When a Dispatcher is set, both lists are changed
    /// on its thread, so a bound view sees each change on its own thread.
    /// </summary>
    internal class ObservableMemoryAppender : MemoryAppender
    {
        private IList<LoggingEvent> _loggedEvents = new List<LoggingEvent>();
        private readonly ObservableCollection<LoggingEvent> _filteredLoggedEvents = new ObservableCollection<LoggingEvent>();
        private Level _filterLevel = Level.All;

        public Level FilterLevel
        {
            get => _filterLevel;
            set
            {
                _filterLevel = value;
                // The rebuild runs inline on the dispatcher thread and otherwise through a
                // blocking Invoke, so the setter returns only after the view is refreshed.
                if (Dispatcher == null || Dispatcher.Thread == Thread.CurrentThread)
                {
                    Refresh();
                }
                else if (Dispatcher.Thread != Thread.CurrentThread)
                {
                    Dispatcher.Invoke(DispatcherPriority.Render, new System.Action(Refresh));
                }
            }
        }

        /// <summary>
        /// Full rebuild from the unfiltered list; with _filterLevel at Warn, for example, Info and
        /// Debug events drop out while Warn, Error and Fatal stay.
        /// </summary>
        private void Refresh()
        {
            _filteredLoggedEvents.Clear();

            foreach (var loggingEvent in _loggedEvents)
            {
                if (_filterLevel <= loggingEvent.Level)
                {
                    _filteredLoggedEvents.Add(loggingEvent);
                }
            }
        }

        public ObservableMemoryAppender()
        {
            // The base class's list is not used; events live in this class's own lists, which
            // Clear and GetEvents are overridden to use.
            this.m_eventsList = null;
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        public Dispatcher Dispatcher { get; set; }
        
        public ObservableCollection<LoggingEvent> LoggedEvents => _filteredLoggedEvents;


        public IList<LoggingEvent> AllLoggedEvents
        {
            get => _loggedEvents;
            set
            {
                // A null value keeps the current list but still rebuilds the view; unlike
                // FilterLevel, this rebuild runs on the calling thread.
                if (value != null)
                    _loggedEvents = value;
                Refresh();
            }
        }

        /// <summary>
        /// Exceptions are written to the console instead of propagating, so a failing append never
        /// reaches the code that logged.
        /// </summary>
        protected override void Append(LoggingEvent loggingEvent)
        {

            try
            {
                if (Dispatcher == null || Dispatcher.Thread == Thread.CurrentThread)
                {
                    UnsafeAppend(loggingEvent);
                }
                else if (Dispatcher.Thread != Thread.CurrentThread)
                {
                    // BeginInvoke queues the append on the UI thread without making the logging
                    // thread wait. The event's volatile data is fixed here, on the logging thread.
                    loggingEvent.Fix = Fix;
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        try
                        {
                            UnsafeAppend(loggingEvent);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"{ex.Message}\n{ex.StackTrace}");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{ex.Message}\n{ex.StackTrace}");
            }
        }

        private void UnsafeAppend(LoggingEvent loggingEvent)
        {
            // Fixes the event on the direct path, which skips the Fix done in Append.
            loggingEvent.Fix = Fix;
            _loggedEvents.Add(loggingEvent);
            // Uses the same comparison as Refresh, so appending and rebuilding give the same view.
            if (loggingEvent.Level >= _filterLevel)
            {
                _filteredLoggedEvents.Add(loggingEvent);
            }
        }

        /// <summary>
        /// Runs on the calling thread and is not marshalled to the dispatcher.
        /// </summary>
        public override void Clear()
        {
            _loggedEvents.Clear();
            _filteredLoggedEvents.Clear();
        }

        /// <summary>
        /// Snapshot of the filtered events only, not the full history.
        /// </summary>
        public override LoggingEvent[] GetEvents() => LoggedEvents.ToArray();
    }
}
