/*
 * Turns a log of text records into paged HTML files plus a summary page. HtmlDocumentExtention
 * holds small builders for table, row, cell and strong elements on an HtmlAgilityPack document.
 * HtmlLogAppender is a log4net appender that passes every event to an HtmlLogger, which keeps the
 * events and renders page and summary markup; the appender only picks file names and writes that
 * markup to disk. CreateHtmlLog runs the whole flow: it reads a text file whose first two lines
 * are the test name and description, replays each later line as an event, and writes a page every
 * MAX_RECORDS records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net.Appender;
using log4net.Core;
using HtmlAgilityPack;
using System.Globalization;

namespace HtmlAppender
{
    static public class HtmlDocumentExtention
    {
        /// <summary>
        /// Pairs names with values by index and stops at the shorter array, so names {"class","id"}
        /// with values {"x"} add only class="x"; extra values are ignored and a null array adds
        /// nothing.
        /// </summary>
        static private void AddAttributes(HtmlNode node, String[] attributes = null, String[] attributesValues = null)
        {
            if ((attributes != null) &&
                (attributesValues != null))
            {
                for (Int32 i = 0; i < attributes.Length; i++)
                {
                    if (i >= attributesValues.Length)
                    {
                        return;
                    }

                    node.Attributes.Add(attributes[i], attributesValues[i]);
                }
            }
        }

        static public HtmlNode CreateTableHeader(
            this HtmlDocument htmlDoc, String innerHtml, String[] attributes = null, String[] attributesValues = null)
        {
            HtmlNode tdHeader = htmlDoc.CreateElement("th");
            // InnerHtml is parsed as markup rather than escaped, so callers pass ready HTML here
            // and in CreateTableCell.
            tdHeader.InnerHtml = innerHtml;
            AddAttributes(tdHeader, attributes, attributesValues);
            return tdHeader;
        }

        static public HtmlNode CreateTableRowFromCells(this HtmlDocument htmlDoc, System.Collections.Generic.IEnumerable<HtmlNode> tds,
            String[] attributes = null, String[] attributesValues = null)
        {
            HtmlNode tr = htmlDoc.CreateElement("tr");
            AddAttributes(tr, attributes, attributesValues);
            foreach (HtmlNode td in tds)
            {
                tr.AppendChild(td);
            }

            return tr;
        }

        static public HtmlNode CreateBoldTableRowFromCells(this HtmlDocument htmlDoc, System.Collections.Generic.IEnumerable<HtmlNode> tds,
            String[] attributes = null, String[] attributesValues = null)
        {
            HtmlNode tr = htmlDoc.CreateElement("tr");
            AddAttributes(tr, attributes, attributesValues);
            foreach (HtmlNode td in tds)
            {
                // Each cell is wrapped in a b element, so the row's direct children are b nodes
                // rather than the cells themselves.
                HtmlNode boldNode = htmlDoc.CreateElement("b");
                boldNode.AppendChild(td);
                tr.AppendChild(boldNode);
            }

            return tr;
        }

        static public HtmlNode CreateTableCell(this HtmlDocument htmlDoc, String innerHtml, String[] attributes = null, String[] attributesValues = null)
        {
            HtmlNode td = htmlDoc.CreateElement("td");
            td.InnerHtml = innerHtml;
            AddAttributes(td, attributes, attributesValues);
            return td;
        }

        static public HtmlNode CreateTableFromRows(this HtmlDocument htmlDoc, System.Collections.Generic.IEnumerable<HtmlNode> trs,
            String[] attributes = null, String[] attributesValues = null)
        {
            HtmlNode table = htmlDoc.CreateElement("table");
            AddAttributes(table, attributes, attributesValues);
            foreach (HtmlNode tr in trs)
            {
                table.AppendChild(tr);
            }
            return table;
        }

        static public HtmlNode CreateStrongText(this HtmlDocument htmlDoc, String innerHtml, bool isBold,
                                                String[] attributes = null, String[] attributesValues = null)
        {
            HtmlNode strong = htmlDoc.CreateElement("strong");
            AddAttributes(strong, attributes, attributesValues);
            strong.InnerHtml = innerHtml;

            return strong;
        }


    }

    /// <summary>
    /// HtmlAppender extends the Log4Net log appender to allow logs
    /// to be written to a HTML file. All messages that are sent
    /// to the Append method of class are written to a HTML file.
    /// </summary>
    public class HtmlLogAppender : AppenderSkeleton
    {
        private const string FILE_NAME_SUFIX = "html";
        private const string CURRENT_DIR_STR = @".\";
        /// <summary>
        /// Records per HTML page; CreateHtmlLog also uses it to work out the page count.
        /// </summary>
        public const int MAX_RECORDS = 1000;

        /// <summary>
        /// Holds every appended event until Clear is called; the appender keeps no event state of
        /// its own.
        /// </summary>
        private readonly HtmlLogger _htmlLogger;
        /// <summary>
        /// Reused for each file write and closed right after, so no file stays open between calls.
        /// </summary>
        private StreamWriter _writer;

        public HtmlLogAppender()
        {
            _htmlLogger = new HtmlLogger();
        }

        public string TestName
        {
            get { return _htmlLogger.TestName; }
            set { _htmlLogger.TestName = value; }
        }

        public string TestDescription
        {
            get { return _htmlLogger.TestDescription; }
            set
            {
                _htmlLogger.TestDescription = value;
            }
        }

        public string Directory { get; set; }

        public void Clear()
        {
            _htmlLogger.Clear();
        }

        /// <summary>
        /// log4net calls this for each event that passes its threshold and filters; events are only
        /// held in memory here and reach disk through WriteLogFile.
        /// </summary>
        protected override void Append(LoggingEvent loggingEvent)
        {
            _htmlLogger.AddMessage(loggingEvent);
        }

        /// <summary>
        /// Precondition: the file has at least two lines, name then description, in the layout
        /// CsvFileAppender.Init writes; with fewer, ReadLine returns null and the Replace call
        /// throws. Returns only the summary file name, not its path.
        /// </summary>
        public static string CreateHtmlLog(string filename, int count)
        {
            var files = new List<string>();
            using (StreamReader sr = File.OpenText(filename))
            {
                var name = sr.ReadLine();
                // Turns the escaped line breaks back into HTML breaks.
                var description = sr.ReadLine().Replace(@"\n", @"<br/>");

                var logger = new HtmlLogAppender { TestName = name, TestDescription = description, Directory = Path.GetDirectoryName(filename) };

                String line = "";
                int page = 0;
                int recodsCount = 0;
                // Ceiling of count / MAX_RECORDS: 2500 gives 2 + 1 = 3 pages, 2000 gives exactly
                // 2; count comes from the caller, not from the lines read.
                int pages = (count / MAX_RECORDS) + ((count % MAX_RECORDS == 0) ? 0 : 1);
                // GetFileName stamps the current time, so every page and the summary share the
                // name taken here; the call may also rewrite Directory, which the next line reads.
                string nameWithoutPage = Path.GetFileName(logger.GetFileName());
                string path = Path.Combine(logger.Directory, Path.GetFileNameWithoutExtension(nameWithoutPage));

                while ((line = sr.ReadLine()) != null)
                {
                    // A page is written before the next record is appended, so it is written only
                    // once a further line exists; exactly MAX_RECORDS lines end up on the single
                    // page written after the loop.
                    if (recodsCount >= MAX_RECORDS)
                    {
                        string fileWriteName = string.Format("{0}-Part{1}.{2}", path, page, FILE_NAME_SUFIX);
                        logger.WriteLogFile(fileWriteName, nameWithoutPage, pages, page);
                        logger.Clear();
                        recodsCount = 0;
                        page++;
                        files.Add(fileWriteName);
                    }

                    logger.Append(Logging.Logger.ConstructLoggingEvent(line));
                    recodsCount++;
                }

                // The last page is always written, even when the file held no records.
                string fileLastWriteName = string.Format("{0}-Part{1}.{2}", path, page, FILE_NAME_SUFIX);
                logger.WriteLogFile(fileLastWriteName, nameWithoutPage, pages, page);
                files.Add(fileLastWriteName);
                logger.WriteSummary(nameWithoutPage, pages);
                return nameWithoutPage;
            }
        }

        public void WriteSummary(string sumname, int pages)
        {
            string output = _htmlLogger.ConstructSummary(sumname, pages);
            // Only the directory of a fresh GetFileName is used, with "." covering a null result;
            // unlike WriteLogFile, no directory is created here.
            string directory = Path.GetDirectoryName(GetFileName()) ?? ".";

            _writer = File.CreateText(Path.Combine(directory, sumname));
            _writer.Write(output);
            _writer.Flush();
            _writer.Close();
        }

        public void WriteLogFile(string fname, string sumname, int pages, int page)
        {
            string filename = fname;
            // An empty name falls back to the time-stamped default.
            if (string.IsNullOrEmpty(filename))
            {
                filename = GetFileName();
            }
            string output = _htmlLogger.ConstructLog(sumname, pages, page);
            string directory = Path.GetDirectoryName(filename);

            if (!string.IsNullOrEmpty(directory) && !System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }

            _writer = File.CreateText(filename);
            _writer.Write(output);
            _writer.Flush();
            _writer.Close();
        }

        protected override void OnClose()
        {
        }

        /// <summary>
        /// Builds
        /// LOG_&lt;TestName&gt;_&lt;year&gt;_&lt;month&gt;_&lt;day&gt;_&lt;hour&gt;_&lt;minute&gt;_&lt;second&gt;.html
        /// from the local clock without zero padding, so a TestName of "Smoke Test" yields
        /// LOG_Smoke_Test_ followed by the time parts; TestName must be non-null or Replace throws.
        /// </summary>
        private string GetFileName()
        {
            string fileName = string.Format(@"{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}.{8}", "LOG",
                TestName.Replace(" ", "_"),
                DateTime.Now.Year.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Month.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Day.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Hour.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Minute.ToString(CultureInfo.InvariantCulture),
                DateTime.Now.Second.ToString(CultureInfo.InvariantCulture),
                FILE_NAME_SUFIX);

            // Any character the file system rejects in a name, such as one carried in TestName,
            // becomes an underscore.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                if (fileName.IndexOf(c) > -1)
                {
                    fileName = fileName.Replace(c, '_');
                }
            }

            var directory = AppDomain.CurrentDomain.BaseDirectory;
            // A Directory starting with .\ is resolved against the application base directory and
            // the property itself is overwritten, so later calls see the resolved form.
            if (!string.IsNullOrEmpty(Directory) && Directory.StartsWith(CURRENT_DIR_STR))
            {
                Directory = directory + Directory.Substring(CURRENT_DIR_STR.Length);
            }

            // A blank Directory puts the file in the application base directory.
            fileName = string.IsNullOrWhiteSpace(Directory) 
                       ? Path.Combine(directory, fileName) 
                       : Path.Combine(Directory, fileName);
            return fileName;
        }
    }
}
