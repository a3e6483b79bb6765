/*
 * Turns the CSV log written during a run into one or more XML files that reference an XSL
 * stylesheet. CreateXmlLog reads the title and description lines, parses each later record with
 * Logger.ConstructLoggingEvent and feeds it to Append. Append groups messages by their full Id
 * into ActionsLogEntry records held in _actlist. Every MAX_RECORDS records, WriteLogFile
 * serializes the groups as a WorkflowLog and they are cleared, so each part stands alone.
 */
using log4net;
using log4net.Appender;
using log4net.Layout;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using System.Xml.Serialization;
using System.Xml;

namespace Logging
{
    /// <summary>
    /// Serialized shape: a WorkflowLog element with Name, Description and an ActionsList of Action
    /// elements, each holding a MessageList of MessageEntry elements.
    /// </summary>
    [XmlRoot("WorkflowLog", IsNullable = false)]
    public struct WorkflowLog
    {
        [XmlElement(ElementName = "Name", IsNullable = false)]
        public string Name { get; set; }

        [XmlElement(ElementName = "Description", IsNullable = true)]
        public string Description { get; set; }

        [XmlArray("ActionsList")]
        [XmlArrayItem("Action")]
        public List<ActionsLogEntry> Steps { get; set; }
    }

    public struct MsgEntry
    {
        [XmlElement(ElementName = "Message", IsNullable = false)]
        public string Message { get; set; }

        [XmlElement(ElementName = "LevelValue")]
        public int MsgLevelValue { get; set; }

        [XmlElement(ElementName = "Level", IsNullable = false)]
        public string MsgLevel { get; set; }

        [XmlElement(ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }
    }

    /// <summary>
    /// A struct, so Append must store a modified copy back into _actlist for a change to Result to
    /// persist.
    /// </summary>
    public struct ActionsLogEntry
    {
        [XmlElement(ElementName = "Name", IsNullable = false)]
        public string Name { get; set; }

        [XmlElement(ElementName = "TimeStamp")]
        public DateTime TimeStamp { get; set; }

        [XmlElement(ElementName = "Result")]
        public bool Result { get; set; }

        [XmlArray("MessageList")]
        [XmlArrayItem("MessageEntry")]
        public List<MsgEntry> MessageList { get; set; }
    }

    public class XmlLogAppender : AppenderSkeleton
    {
        #region Constants
        /// <summary>
        /// Counts CSV records per part, not actions.
        /// </summary>
        private const int MAX_RECORDS = 1000;
        const string LOG = "LOG";
        const string FILE_NAME_SUFIX = "xml";
        const string CURRENT_DIR_STR = ".\\";
        /// <summary>
        /// The stylesheet path is relative, so it resolves against the folder of each written XML
        /// file.
        /// </summary>
        const string XSL_STR = "type=\"text/xsl\" href=\"Style\\LogStyle.xsl\"";
        #endregion
        #region Private Variables
        /// <summary>
        /// Taken by Append and Clear around every change to _actlist.
        /// </summary>
        private object _locker = new object();
        Dictionary<string, ActionsLogEntry> _actlist = new Dictionary<string, ActionsLogEntry>();
        private string _xmlFileName;
        #endregion
        #region Public Properties
        public string TestName { get; set; }
        public string TestDescription { get; set; }
        #endregion Public Properties
        #region Constructor
        public XmlLogAppender() : base()
        {
            // Runs before any object initializer, so TestName and Directory are still null here;
            // the name uses an empty test name and the application base folder.
            _xmlFileName = GetXmlFileName();
        }
        public XmlLogAppender(string xFileName)
        {
            if (xFileName == null)
            {
                _xmlFileName = GetXmlFileName();
                return;
            }

            // Whatever the input extension, the stored name ends in .xml; "run.html", for example,
            // becomes "run.xml".
            _xmlFileName = Path.GetExtension(xFileName) != FILE_NAME_SUFIX ? Path.ChangeExtension(xFileName, FILE_NAME_SUFIX) : xFileName;
        }
        #endregion
        #region Public Methods
        public string Directory { get; set; }

        //Added method to clear log messages for every 1000 items
        public void Clear()
        {
            lock (_locker)
            {
                _actlist.Clear();
            }
        }

        protected override void Append(log4net.Core.LoggingEvent loggingEvent)
        {
            lock (_locker)
            {
                LogMsg lmsg = loggingEvent.MessageObject as LogMsg;
                // Events not built from a LogMsg get a timestamp Id, so each one forms its own
                // APPLICATION action.
                if (lmsg == null)
                {
                    lmsg = new LogMsg
                    {
                        Id = "APPLICATION:" + loggingEvent.TimeStamp.ToBinary(),
                        message = loggingEvent.RenderedMessage ?? string.Empty,
                        userMessage = false
                    };
                }

                if (!_actlist.ContainsKey(lmsg.Id))
                {
                    int index = lmsg.Id.IndexOf(':');
                    if (index < 0) index = lmsg.Id.Length;

                    // The first message for an Id creates its action. Name is the Id before its
                    // first colon, the timestamp is that first message's, and Result starts true.
                    _actlist[lmsg.Id] = new ActionsLogEntry
                    {
                        Name = lmsg.Id.Substring(0, index),
                        Result = true,
                        MessageList = new List<MsgEntry>(),
                        TimeStamp= loggingEvent.TimeStamp
                    };
                }
                var logEntry = _actlist[lmsg.Id];

                // Any Error or Fatal message marks the whole action failed, and later lower-level
                // messages do not reset it.
                if (loggingEvent.Level == log4net.Core.Level.Error || loggingEvent.Level == log4net.Core.Level.Fatal)
                {
                    logEntry.Result = false;
                }

                var msgList = logEntry.MessageList;
                // Newlines and [b] tags become HTML markup inside the text, which the serializer
                // escapes like any other text.
                var newMsg = new MsgEntry
                {
                    MsgLevel = loggingEvent.Level.Name,
                    MsgLevelValue = loggingEvent.Level.Value,
                    Message = lmsg.message.Replace("\n", "<br/>").Replace("[b]", "<b>").Replace("[/b]", "</b>")
                };
                // Same format that ConstructLoggingEvent parses.
                newMsg.TimeStamp = loggingEvent.TimeStamp.ToString("dd-MM-yyyy HH:mm:ss.ff");
                msgList.Add(newMsg);
                // Writes the copied struct back so a changed Result is kept.
                _actlist[lmsg.Id] = logEntry;
            }
        }

        public static void CreateXmlLog(string filename) => CreateXmlLog(filename, null);

        public static void CreateXmlLog(string filename, string htmlFile)
        {

            // The CSV's first line is the title and its second the description; records follow,
            // one per line.
            using (StreamReader csvFile = File.OpenText(filename))
            {
                var title = csvFile.ReadLine();
                var description = csvFile.ReadLine().Replace("\\n", "\n");

                // Passing the HTML file name makes the parts share its base name in the CSV's
                // folder; "run.html", for example, gives run-Part0.xml, run-Part1.xml and so on.
                var logger = new XmlLogAppender(htmlFile ?? title)
                {
                
                    TestName = title,
                    TestDescription = description,
                    Directory = Path.GetDirectoryName(filename)
                }; 
                string line = "";
                int fileCount = 0, lineCount = 0;
                string fPath = Path.Combine(logger.Directory, System.IO.Path.GetFileNameWithoutExtension(logger._xmlFileName));

                //Breaks the log into parts of at most MAX_RECORDS lines each - part 0, part 1 etc...
                while ((line = csvFile.ReadLine()) != null)
                {
                    // On the record after each full part, the part so far is written and the
                    // groups are cleared. For example, 2500 records give Part0 and Part1 with 1000
                    // each and Part2 with 500. An action that spans a boundary appears in both
                    // parts, each with its own messages and Result.
                    if (lineCount >= MAX_RECORDS)
                    {
                        logger.WriteLogFile(String.Format("{0}-Part{1}.{2}", fPath, fileCount, FILE_NAME_SUFIX));
                        logger.Clear();
                        lineCount = 0;
                        fileCount++;
                    }
                    logger.Append(Logger.ConstructLoggingEvent(line));
                    lineCount++;
                }

                //write the remaining lines, if any
                // Always written, so a CSV with no records still yields an empty Part0.
                logger.WriteLogFile(String.Format("{0}-Part{1}.{2}", fPath, fileCount, FILE_NAME_SUFIX));
            }
        }

        /// <summary>
        /// An empty name falls back to the name chosen at construction.
        /// </summary>
        public void WriteLogFile(string fname)
        {
            string fileName = fname;
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = _xmlFileName;
            }

            WorkflowLog workflowLog = new WorkflowLog
            {
                Name = TestName,
                Description = TestDescription,
                Steps = new List<ActionsLogEntry>(_actlist.Values)
            };

            XmlSerializer xmlSer = new XmlSerializer(typeof(WorkflowLog));

            XmlWriterSettings writerSettings = new XmlWriterSettings
            {
                Encoding = Encoding.UTF8,
                Indent = true,
                IndentChars = "   "
            };

            // The stylesheet instruction is written before the serializer emits the root element.
            XmlWriter writer = XmlWriter.Create(fileName, writerSettings);
            writer.WriteProcessingInstruction("xml-stylesheet", XSL_STR);
            // If serialization throws, the writer is closed and the exception is rethrown to the
            // caller.
            try
            {
                xmlSer.Serialize(writer, workflowLog);
            }
            catch (Exception e)
            {
                string str = e.Message;
                writer.Close();
                throw;
            }
            writer.Flush();
            writer.Close();
        }

        #endregion

        #region Private methods
        protected override void OnClose()
        {
        }

        /// <summary>
        /// Builds LOG_&lt;test
        /// name&gt;_&lt;year&gt;_&lt;month&gt;_&lt;day&gt;_&lt;hour&gt;_&lt;minute&gt;_&lt;second&gt;.xml
        /// without zero padding, so a time of 9:05:07 ends in _9_5_7.xml. Invalid file name
        /// characters are then replaced with underscores.
        /// </summary>
        private string GetXmlFileName()
        {
            string fileName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}.{8}", LOG, (TestName ?? string.Empty).Replace(" ", "_"),
                DateTime.Now.Year.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Month.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Day.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Hour.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Minute.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Second.ToString(CultureInfo.InvariantCulture), FILE_NAME_SUFIX);

            foreach (var ch in Path.GetInvalidFileNameChars())
            {
                if (fileName.IndexOf(ch) > -1)
                {
                    fileName = fileName.Replace(ch, '_');
                }
            }

            // get current folder to support dos path only 
            string currDirPath = AppDomain.CurrentDomain.BaseDirectory;

            // A Directory that starts with .\ is rebased onto the application base folder, and the
            // property itself is overwritten with that path.
            if (Directory != null && Directory.StartsWith(CURRENT_DIR_STR))
            {
                Directory = currDirPath + Directory.Substring(CURRENT_DIR_STR.Length);
            }

            // An empty or whitespace Directory means the application base folder.
            fileName = string.IsNullOrWhiteSpace(Directory) ? Path.Combine(currDirPath, fileName) : Path.Combine(Directory, fileName);
            return fileName;
        }

        #endregion
    }
}
