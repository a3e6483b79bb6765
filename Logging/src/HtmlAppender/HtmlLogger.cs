/*
 * Collects log4net logging events in memory and renders them as paged HTML reports: one log page
 * per batch of events, plus one summary page that links to all of them. Callers add events with
 * AddMessage and call ConstructLog once for each page index from 0 to pages-1; Clear empties the
 * event list so the next page starts fresh, and ConstructSummary comes last because it reads the
 * titles stored for every page. Each Construct call builds a new HtmlAgilityPack document in
 * _htmlDocument. CreateStringFromHtmlDocumentObject then serializes that document and passes it
 * through TidyNet to produce XHTML. One lock object guards the event list and the totals that
 * AddMessage updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;

using log4net;
using log4net.Core;
using log4net.Appender; 


using HtmlAgilityPack;

using TidyNet;

namespace HtmlAppender
{
    /// <summary>
    /// Holds the state for one report run: the events of the current page, totals that persist
    /// across pages, and per-page title arrays that the summary page reads.
    /// </summary>
    class HtmlLogger
    {

        #region Consts

        /// <summary>
        /// Placed in a summary link cell when a level has no messages, so the cell is not left
        /// empty.
        /// </summary>
        private const string SPACE = "&nbsp";

        /// <summary>
        /// Stylesheet embedded in the head of every page. The TR rules color log rows by their
        /// class attribute, which ConstructSingleMessageRow sets to the level name. TH.Caption
        /// styles the main table headers, and TH.linksHeader styles the headers of the summary
        /// links table.
        /// </summary>
        private const string STYLE_CSS = "H1{FONT-SIZE: 3em } " +
                                         "H2{FONT-SIZE: 2em } " +
                                         "STRONG.result{FONT-SIZE: 3em} " +
                                         "TD.Links a{FONT-SIZE: 1em; FONT-FAMILY: Tahoma} " +
                                         "TR.Debug td{BACKGROUND-COLOR: white ;FONT-SIZE: 1.1em;} " +
                                         "TR.Info td{BACKGROUND-COLOR: white ;FONT-SIZE: 1.1em;} " +
                                         "TR.Error td{BACKGROUND-COLOR: red ;FONT-SIZE: 1.1em;} " +
                                         "TR.Fatal td{BACKGROUND-COLOR: #800000 ;FONT-SIZE: 1.1em;} " +
                                         "TR.Warn td{BACKGROUND-COLOR: yellow ;FONT-SIZE: 1.1em;} " +
                                         "TH.Caption{BACKGROUND-COLOR: #D0D0D0; FONT-SIZE: 1.5em}" +
                                         "TH.linksHeader{BACKGROUND-COLOR: #D0D0D0; FONT-SIZE: 1em}";

        /// <summary>
        /// ConstructLinksTable combines this with a level word and a count into headers such as
        /// "Total number of Errors:3".
        /// </summary>
        private const string LINK_TABLE_EXT_STRING = "Total number of";
        private const string WARNINGS_RESULT_TABLE_STRING = "Warnings";
        private const string ERRORS_RESULT_TABLE_STRING = "Errors";
        private const string FATALS_RESULT_TABLE_STRING = "Fatal Errors";
        private const string MESSAGE_LOG = "Messages Log";

        /// <summary>
        /// The four verdicts returned by TestResultString and shown in the summary's result cell.
        /// </summary>
        private const string FATAL_RESULT_STRING = "FATAL ERRORS";
        private const string ERROR_RESULT_STRING = "ERRORS";
        private const string WARNING_RESULT_STRING = "WARNINGS";
        private const string PASS_RESULT_STRING = "PASS";


        /// <summary>
        /// Header texts of the main log table, listed in column order.
        /// </summary>
        private const string MAIN_TABLE_TIME_HEADER_TEXT = "Time";
        private const string MAIN_TABLE_LOGGER_HEADER_TEXT = "Logger";
        private const string MAIN_TABLE_LEVEL_HEADER_TEXT = "Severity";
        private const string MAIN_TABLE_ACTIVITY_HEADER_TEXT = "Activity";
        private const string MAIN_TABLE_MSG_HEADER_TEXT = "Message";

        private const string HTML_CLASS_ATT = "class";
        private const string HTML_WIDTH_ATT = "width";
        private const string HTML_BORDER_ATT = "border";
        private const string HTML_HREF_ATT = "href";
        private const string HTML_ALIGN_ATT = "align";
        private const string HTML_NAME_ATT = "name";
        private const string HTML_TYPE_ATT = "type";
        private const string HTML_BGCOLOR_ATT = "bgcolor";

        private const string HTML_HTML_ELEMENT = "html";
        private const string HTML_HEAD_ELEMENT = "head";
        private const string HTML_STYLE_ELEMENT = "style";
        private const string HTML_BODY_ELEMENT = "body";
        private const string HTML_CENTER_ELEMENT = "center";
        private const string HTML_H1_ELEMENT = "h1";
        private const string HTML_P_ELEMENT = "p";
        private const string HTML_HR_ELEMENT = "hr";
        private const string HTML_H2_ELEMENT = "h2";
        private const string HTML_TABLE_ELEMENT = "table";
        private const string HTML_TR_ELEMENT = "tr";
        private const string HTML_TD_ELEMENT = "td";
        private const string HTML_A_ELEMENT = "a";
        private const string HTML_BR_ELEMENT = "br";

        /// <summary>
        /// Anchor prefixes. ConstructSingleMessageRow names rows error_N, warning_N and fatal_N,
        /// and ConstructSummaryMessagesLinks targets name_J with these same prefixes, so the two
        /// sides must stay in step.
        /// </summary>
        private const string ANCHOR_LINK_NAME_ERR = "error";
        private const string ANCHOR_LINK_NAME_WRN = "warning";
        private const string ANCHOR_LINK_NAME_FTL = "fatal";

        #endregion

        #region Members

        private string _testDescription;
        /// <summary>
        /// A null value reads as an empty string, so the page and summary headings never receive a
        /// null InnerHtml.
        /// </summary>
        public string TestDescription
        {
            get
            {
                if (_testDescription == null)
                {
                    return string.Empty;
                }
                return _testDescription;
            }
            set
            {
                _testDescription = value;
            }
        }

        private string _testName;
        /// <summary>
        /// Same rule as TestDescription: an unset name reads as an empty string.
        /// </summary>
        public string TestName
        {
            get
            {
                if (_testName == null)
                {
                    return string.Empty;
                }
                return _testName;
            }
            set
            {
                _testName = value;
            }
        }

        /// <summary>
        /// a list of LoggingEvent's, each LoggingEvent object is a single log message
        /// the list shall be loaded with messages, and later converted into an html file.
        /// </summary>
        private List<LoggingEvent> _loggingEvents;

        /// <summary>
        /// the html main object. we create it using the HtmlAgilityPack nuget package.
        /// </summary>
        private HtmlDocument _htmlDocument;

        /// <summary>
        /// Running totals that AddMessage updates. Clear does not reset them, so they cover every
        /// event added since construction and decide the color of the summary's result cell.
        /// </summary>
        private int _numOfWarnings; //should be in dislpay summary
        private int _numOfErrors;
        private int _numOfFatals;

        /// <summary>
        /// Monitor object that serializes AddMessage and Clear against the loops over
        /// _loggingEvents during page construction.
        /// </summary>
        private object _locker = new object();

        /// <summary>
        /// Per-page anchor counters. ConstructHtmlLog resets them to zero before it builds a page,
        /// and ConstructSingleMessageRow increments them, so the Nth error on a page gets the
        /// anchor error_N, counting from 0.
        /// </summary>
        private uint _errorCounter;
        private uint _warningCounter;
        private uint _fatalCounter;

        /// <summary>
        /// Highest level seen so far across all pages. It starts at Debug, so a run with no events,
        /// or with only Debug and Info events, reports PASS.
        /// </summary>
        private Level _testHighestLevel = Level.Debug;

        /// <summary>
        /// Maps the highest level onto four verdicts using log4net's level ordering. For example,
        /// if Info and Warn events were added, the highest level is Warn: the first test fails and
        /// the second passes, giving WARNINGS. Any level above Error, Fatal included, gives FATAL
        /// ERRORS.
        /// </summary>
        public string TestResultString
        {
            get
            {
                if (_testHighestLevel <= Level.Info)
                {
                    return PASS_RESULT_STRING;
                }
                else if (_testHighestLevel <= Level.Warn)
                {
                    return WARNING_RESULT_STRING;
                }
                else if (_testHighestLevel <= Level.Error)
                {
                    return ERROR_RESULT_STRING;
                }
                else
                {
                    return FATAL_RESULT_STRING;
                }
            }
        }

        /// <summary>
        /// a 2D array of messages, best described as : _allErrors[page number][every message in page]
        /// </summary>
        private string[][] _allErrors;
        /// <summary>
        /// Same layout as _allErrors, for warning and fatal titles. All three arrays are allocated
        /// together on the first ConstructLog call and filled one page index per call.
        /// </summary>
        private string[][] _allWarnings;
        private string[][] _allFatals;
        #endregion

        #region C'tors

        /// <summary>
        /// Starts with an empty event list and zero counters. The title arrays stay null until the
        /// first ConstructLog call, so a summary with pages above zero needs ConstructLog to have
        /// run first.
        /// </summary>
        public HtmlLogger()
        {
            _loggingEvents = new List<LoggingEvent>();
            _numOfWarnings = 0;
            _numOfErrors = 0;
            _numOfFatals = 0;

            _errorCounter = 0;
            _warningCounter = 0;
            _fatalCounter = 0;

            _allErrors = null;
            _allWarnings = null;
            _allFatals = null;
        }

        #endregion

        /// <summary>
        /// Records one event and updates the totals under the lock. The level counts test exact
        /// equality, so only Warn, Error and Fatal events are counted, while _testHighestLevel
        /// follows any level by ordering.
        /// </summary>
        public void AddMessage(LoggingEvent msg)
        {
            lock (_locker)
            {
                _loggingEvents.Add(msg);
                if (msg.Level == Level.Error)
                {
                    _numOfErrors++;
                }
                if (msg.Level == Level.Fatal)
                {
                    _numOfFatals++;
                }
                if (msg.Level == Level.Warn)
                {
                    _numOfWarnings++;
                }
                if (_testHighestLevel < msg.Level)
                {
                    _testHighestLevel = msg.Level;
                }
            }
        }

        /// <summary>
        /// Empties only the event list, which starts the next page. The totals, the highest level
        /// and the stored per-page titles are kept, so the summary covers the whole run.
        /// </summary>
        public void Clear()
        {
            lock (_locker)
            {
                _loggingEvents.Clear();
            }
        }

        /// <summary>
        /// Main function in constructing an html table of parts of the logging events (returns an html string)
        /// </summary>
        /// <returns>html as string</returns>
        public string ConstructLog(String sumname, int pages, int page)
        {
            // Builds the page into _htmlDocument, which the serializer then reads, so these two
            // calls must stay in this order.
            ConstructHtmlLog(sumname, pages, page);
            return CreateStringFromHtmlDocumentObject();
        }

        /// <summary>
        /// Must run after ConstructLog has been called for every page index below pages, because
        /// the links table reads the titles stored for each page.
        /// </summary>
        public string ConstructSummary(String sumname, int pages)
        {
            ConstructSummaryPage(sumname, pages);
            return CreateStringFromHtmlDocumentObject();
        }
        #region Constructors

        /// <summary>
        /// Lays out the summary in this order: test name, description, page navigation without a
        /// Summary link, the colored result, then the per-level lists of links.
        /// </summary>
        private void ConstructSummaryPage(String sumname, int pages)
        {
            _htmlDocument = new HtmlDocument();

            var html = _htmlDocument.CreateElement(HTML_HTML_ELEMENT);
            {
                var head = _htmlDocument.CreateElement(HTML_HEAD_ELEMENT);
                html.ChildNodes.Add(head);

                var meta = _htmlDocument.CreateElement("meta");
                meta.Attributes.Add("http-equiv", "Content-Type");
                meta.Attributes.Add("content", "text/html;charset=UTF-8");
                head.ChildNodes.Add(meta);

                var style = _htmlDocument.CreateElement(HTML_STYLE_ELEMENT);
                style.Attributes.Add(HTML_TYPE_ATT, "text/css");
                style.InnerHtml = STYLE_CSS;
                head.ChildNodes.Add(style);
            }

            var body = _htmlDocument.CreateElement(HTML_BODY_ELEMENT);
            html.AppendChild(body);

            HtmlNode center;
            {
                center = _htmlDocument.CreateElement(HTML_CENTER_ELEMENT);
                body.AppendChild(center);

                var testName = _htmlDocument.CreateElement(HTML_H1_ELEMENT);
                testName.InnerHtml = TestName;
                center.AppendChild(testName);

                // The raw description goes through TestDescriptionFixString so that entity and
                // <br> text survive as markup; the test name is inserted unchanged.
                string testDescriptionTemp = TestDescription;
                testDescriptionTemp = TestDescriptionFixString(testDescriptionTemp);
                var testDescription = _htmlDocument.CreateElement(HTML_P_ELEMENT);
                testDescription.InnerHtml = testDescriptionTemp;
                center.AppendChild(testDescription);

                // title
                HtmlNode pageTable;
                // Page -1 matches no index, so every page appears as a link and no Prev link is
                // produced. Passing false for summary leaves out both the Summary link and the
                // Next link.
                pageTable = ConstructPagesTable(sumname, pages, -1, false);
                center.AppendChild(pageTable);

                center.AppendChild(_htmlDocument.CreateElement(HTML_HR_ELEMENT));

                var resTable = ConstructResultTable();
                center.AppendChild(resTable);

                center.AppendChild(_htmlDocument.CreateElement(HTML_HR_ELEMENT));

                // The links table uses the summary file name without its extension as the base of
                // the part file names; for example, "run.html" gives "run-Part0.html".
                var linksTable = ConstructLinksTable(Path.GetFileNameWithoutExtension(sumname), pages);
                center.AppendChild(linksTable);
            }

            _htmlDocument.DocumentNode.AppendChild(html);
            // Asks HtmlAgilityPack to write empty elements in closed form when the document is
            // saved.
            _htmlDocument.OptionWriteEmptyNodes = true;
        }

        // The log part (after one lines/time threshold)
        private void ConstructHtmlLog(String sumname, int pages, int page)
        {
            // Every page starts from a new document and from zero anchor counters, so anchor
            // numbers restart on each page.
            _htmlDocument = new HtmlDocument();

            _errorCounter = 0;
            _warningCounter = 0;
            _fatalCounter = 0;

            ///////////////////////////////////////////////
            if (_allErrors == null)
            {
                // The arrays are sized once, by the pages value of the first call, and later calls
                // reuse them, so page must always fall within 0 to pages-1 of that first call.
                _allErrors = new string[pages][];
                _allWarnings = new string[pages][];
                _allFatals = new string[pages][];
            }
            // The titles come from the same event list, in the same order and with the same level
            // tests as the rows built below. So the Jth stored error title matches the anchor
            // error_J on this page.
            lock (_locker)
            {
                _allErrors[page] = GetMessagesTitlesAccordingToLevel(Level.Error);
                _allWarnings[page] = GetMessagesTitlesAccordingToLevel(Level.Warn);
                _allFatals[page] = GetMessagesTitlesAccordingToLevel(Level.Fatal);
            }
            ////////////////////////////////////////////////

            var html = _htmlDocument.CreateElement(HTML_HTML_ELEMENT);
            {
                var head = _htmlDocument.CreateElement(HTML_HEAD_ELEMENT);
                html.ChildNodes.Add(head);

                var meta = _htmlDocument.CreateElement("meta");
                meta.Attributes.Add("http-equiv", "Content-Type");
                meta.Attributes.Add("content", "text/html;charset=UTF-8");
                head.ChildNodes.Add(meta);

                var style = _htmlDocument.CreateElement(HTML_STYLE_ELEMENT);
                style.Attributes.Add(HTML_TYPE_ATT, "text/css");
                style.InnerHtml = STYLE_CSS;
                head.ChildNodes.Add(style);
            }

            var body = _htmlDocument.CreateElement(HTML_BODY_ELEMENT);
            html.AppendChild(body);

            HtmlNode center;
            {
                center = _htmlDocument.CreateElement(HTML_CENTER_ELEMENT);
                body.AppendChild(center);

                var testName = _htmlDocument.CreateElement(HTML_H1_ELEMENT);
                testName.InnerHtml = TestName;
                center.AppendChild(testName);

                HtmlNode pageTable;
                // On log pages the navigation table keeps its default summary flag, so it includes
                // the Summary link and, where one exists, the Next link.
                pageTable = ConstructPagesTable(sumname, pages, page);
                center.AppendChild(pageTable);

                center.AppendChild(_htmlDocument.CreateElement(HTML_HR_ELEMENT));

                var messageLogHeading = _htmlDocument.CreateElement(HTML_H2_ELEMENT);
                messageLogHeading.InnerHtml = MESSAGE_LOG;
                center.AppendChild(messageLogHeading);

                // Produces one row per event currently in _loggingEvents, in the order the events
                // were added.
                var mainTable = ConstructMainTable();
                center.AppendChild(mainTable);

                center.AppendChild(_htmlDocument.CreateElement(HTML_HR_ELEMENT));

                center.AppendChild(pageTable);
            }

            _htmlDocument.DocumentNode.AppendChild(html);
            _htmlDocument.OptionWriteEmptyNodes = true;
        }

        #endregion

        // PUBLICS END /////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// creates the string from our htmlDocument object
        /// and fixes possible html incompatibilities
        /// </summary>
        private string CreateStringFromHtmlDocumentObject()
        {
            // Serializes the DOM and rewrites a few tag spellings, then runs TidyNet. Whenever
            // Tidy throws or returns nothing, the untidied string is returned instead.
            StringWriter strWtr = new StringWriter();
            _htmlDocument.Save(strWtr);
            string str = strWtr.ToString();

            //fixes for the HTML & invalid characters issues
            str = str.Replace("<br>", "<br/>");            
            // Turns the marker inserted by TestDescriptionFixString, in each spelling it may take
            // after saving, into a non-breaking space entity.
            str = str.Replace("<NBSP/>", "&nbsp; ");
            str = str.Replace("<nbsp/>", "&nbsp; ");
            str = str.Replace("<nbsp></nbsp>", "&nbsp; ");

            //Tidy Library - Fixes a lot of HTML issues
            string reString;
            try
            {
                // Tidy reads and writes UTF-8 and emits XHTML. It quotes ampersands, quote marks
                // and non-breaking spaces, wraps lines at 120 columns and cleans presentational
                // markup.
                Tidy t = new Tidy();
                t.Options.CharEncoding = TidyNet.CharEncoding.UTF8;
                t.Options.Xhtml = true;
                t.Options.XmlOut = true;
                t.Options.SmartIndent = true;
                t.Options.IndentAttributes = false;
                t.Options.IndentContent = true;
                t.Options.QuoteNbsp = true;
                t.Options.FixBackslash = true;
                t.Options.EncloseBlockText = true;
                t.Options.QuoteAmpersand = true;
                t.Options.QuoteMarks = true;
                t.Options.WrapLen = 120;
                t.Options.MakeClean = true;
                MemoryStream restream = new MemoryStream();
                TidyMessageCollection tm = new TidyMessageCollection();
                // The string is encoded as UTF-8 bytes to match CharEncoding. Tidy's diagnostics
                // are collected in tm and are not read afterwards.
                t.Parse(new MemoryStream(Encoding.UTF8.GetBytes(str)), restream, tm);
                reString = Encoding.UTF8.GetString(restream.ToArray());

                // Cuts out the DOCTYPE declaration: everything from "<!DOCTYPE" up to the next '<'
                // found after the first nine characters is removed. For example, with the
                // declaration at offset 0 and "<html" at offset 120, characters 0 through 119 are
                // removed.
                int indexOfDoctype = reString.IndexOf("<!DOCTYPE", 0, StringComparison.InvariantCultureIgnoreCase);
                if (indexOfDoctype != -1)
                {
                    const string docTypeTag = "<!DOCTYPE";
                    int HtmlTag = reString.IndexOf("<", docTypeTag.Length, StringComparison.InvariantCultureIgnoreCase);
                    if (HtmlTag > -1)
                    {
                        reString = reString.Remove(indexOfDoctype, HtmlTag - indexOfDoctype);
                    }
                }
            }
            catch
            {
                return str;
            }
            // An empty Tidy result falls back to the string as it was before tidying.
            if (reString.Length > 0)
                return reString;
            else
                return str;
        }
        
        /// <summary>
        /// constructs main table of logging events
        /// </summary>
        private HtmlNode ConstructMainTable()
        {
            // Builds a bordered table 95% wide: one header row, followed by one row per event.
            List<HtmlNode> rows = new List<HtmlNode>();

            //create a row that contains the headers:
            var time = _htmlDocument.CreateTableHeader(MAIN_TABLE_TIME_HEADER_TEXT,
                                            new[] { HTML_CLASS_ATT, HTML_WIDTH_ATT },
                                            new[] { "Caption", "7%" });
            var logger = _htmlDocument.CreateTableHeader(MAIN_TABLE_LOGGER_HEADER_TEXT,
                                            new[] { HTML_CLASS_ATT, HTML_WIDTH_ATT },
                                            new[] { "Caption", "15%" });
            var level = _htmlDocument.CreateTableHeader(MAIN_TABLE_LEVEL_HEADER_TEXT,
                                            new[] { HTML_CLASS_ATT, HTML_WIDTH_ATT },
                                            new[] { "Caption", "7%" });
            var act = _htmlDocument.CreateTableHeader(MAIN_TABLE_ACTIVITY_HEADER_TEXT,
                                            new[] { HTML_CLASS_ATT, HTML_WIDTH_ATT },
                                            new[] { "Caption", "15%"});
            var msg = _htmlDocument.CreateTableHeader(MAIN_TABLE_MSG_HEADER_TEXT,
                                            new[] { HTML_CLASS_ATT },
                                            new[] { "Caption" });

            // The header order is Time, Logger, Severity, Activity, Message.
            // ConstructSingleMessageRow must build its cells in that same order: time, flowLoggerCell, level,
            // logger, message.
            var rowHeaders = new List<HtmlNode> { time, logger, level, act, msg };
            var row = _htmlDocument.CreateTableRowFromCells(rowHeaders, null, null);

            rows.Add(row);

            //now we go through the list _loggingEvents, and each messages is added as its own table-row
            int i;

            // Holding the lock keeps AddMessage and Clear from changing the list while it is being
            // iterated.
            lock (_locker)
            {
                for (i = 0; i < _loggingEvents.Count; i++)
                {
                    var msgRow = ConstructSingleMessageRow(_loggingEvents[i]);
                    rows.Add(msgRow);
                }
            }

            var result = _htmlDocument.CreateTableFromRows(rows,
                new[] { HTML_BORDER_ATT, HTML_WIDTH_ATT },
                new[] { "1", "95%" });

            return result;
        }

        private HtmlNode ConstructResultTable()
        {
            // The color follows the counts: any error or fatal makes it red, otherwise any warning
            // makes it yellow, otherwise it is green. For example, 0 errors, 0 fatals and 2
            // warnings give yellow.
            string color = "green";
            if ((_numOfErrors > 0) || (_numOfFatals > 0))
            {
                color = "red";
            }
            else if (_numOfWarnings > 0)
            {
                color = "yellow";
            }

            HtmlNode table = _htmlDocument.CreateElement(HTML_TABLE_ELEMENT);
            table.Attributes.Add(HTML_ALIGN_ATT, HTML_CENTER_ELEMENT);

            HtmlNode row = _htmlDocument.CreateElement(HTML_TR_ELEMENT);
            table.AppendChild(row);

            HtmlNode cell = _htmlDocument.CreateElement(HTML_TD_ELEMENT);
            row.AppendChild(cell);
            cell.Attributes.Add(HTML_BGCOLOR_ATT, color);
            cell.Attributes.Add(HTML_WIDTH_ATT, "40");
            // The verdict text comes from TestResultString and is wrapped in a strong element with
            // class result, which STYLE_CSS enlarges.
            cell.AppendChild(_htmlDocument.CreateStrongText(TestResultString, true, new[] { HTML_CLASS_ATT }, new[] { "result" }));

            return table;
        }


        /// <summary>
        /// constructs a table of page links, if summary is false, it just links between pages of logs
        /// if it is true, it also has a link to the summary page
        /// </summary>
        /// <param name="summary">whether or not to add a link to the sumamry page</param>
        private HtmlNode ConstructPagesTable(string sumname, int pages, int page, bool summary = true)
        {
            // Builds one row holding an optional Summary cell and one navigation cell. Part files
            // are named basename-PartN.html with N counted from 0, while the visible labels count
            // from 1.
            var table = _htmlDocument.CreateElement(HTML_TABLE_ELEMENT);
            table.Attributes.Add(HTML_ALIGN_ATT, HTML_CENTER_ELEMENT);
            table.Attributes.Add(HTML_WIDTH_ATT, "60%");

            HtmlNode tr;
            {
                tr = _htmlDocument.CreateElement(HTML_TR_ELEMENT);
                table.AppendChild(tr);
            }

            HtmlNode td;
            HtmlNode font;
            HtmlNode a;

            if (summary)
            {
                td = _htmlDocument.CreateElement(HTML_TD_ELEMENT);
                td.Attributes.Add(HTML_ALIGN_ATT, HTML_CENTER_ELEMENT);
                tr.AppendChild(td);

                font = _htmlDocument.CreateElement("font");
                font.Attributes.Add("size", "5em");
                td.AppendChild(font);

                a = _htmlDocument.CreateElement(HTML_A_ELEMENT);
                a.Attributes.Add(HTML_HREF_ATT, sumname);
                a.InnerHtml = "Summary";
                font.AppendChild(a);
            }

            // Example: sumname "run.html", pages 3 and page 1 give "<Prev" to run-Part0.html, a
            // "1" link to run-Part0.html, plain "2 ", a "3" link to run-Part2.html, and "Next>" to
            // run-Part2.html.
            string basename = Path.GetFileNameWithoutExtension(sumname);
            td = _htmlDocument.CreateElement(HTML_TD_ELEMENT);
            td.Attributes.Add(HTML_ALIGN_ATT, HTML_CENTER_ELEMENT);
            tr.AppendChild(td);

            font = _htmlDocument.CreateElement("font");
            font.Attributes.Add("size", "5em");
            td.AppendChild(font);
            font.AppendChild(HtmlNode.CreateNode("LogFiles:&nbsp;"));

            // link to prev page
            if (page > 0)
            {
                // Prev appears only on pages after the first.
                a = _htmlDocument.CreateElement(HTML_A_ELEMENT);
                a.Attributes.Add(HTML_HREF_ATT, string.Format("{0}-Part{1}.html", basename, page - 1));
                a.InnerHtml = "&lt;Prev";
                font.AppendChild(a);
                font.AppendChild(HtmlNode.CreateNode("&nbsp;"));
            }

            // links to all other pages
            for (int i = 0; i < pages; i++)
            {
                if (i == page)
                {
                    // The current page is shown as plain text rather than a link.
                    HtmlNode noLink = HtmlNode.CreateNode((i + 1) + " ");
                    font.AppendChild(noLink);
                    continue;
                }

                a = _htmlDocument.CreateElement(HTML_A_ELEMENT);
                a.Attributes.Add(HTML_HREF_ATT, string.Format("{0}-Part{1}.html", basename, i));
                a.InnerHtml = (i + 1).ToString();
                font.AppendChild(a);
                font.AppendChild(HtmlNode.CreateNode("&nbsp;"));
            }

            // link to next page
            if (page < pages - 1)
            {
                // Next is added only when the Summary link is on, so the summary page never shows
                // it.
                if (summary)
                {
                    a = _htmlDocument.CreateElement("a");
                    a.Attributes.Add("href", string.Format("{0}-Part{1}.html", basename, page + 1));
                    a.InnerHtml = "Next&gt;";
                    font.AppendChild(a);
                    font.AppendChild(HtmlNode.CreateNode("&nbsp;"));
                }
            }

            return table;
        }
        
        /// <summary>
        /// Builds a two-row table. The top row holds the totals per level. Under each total is
        /// either the list of links to that level's messages or a space entity when the total is
        /// zero.
        /// </summary>
        private HtmlNode ConstructLinksTable(string basename, int pages)
        {
            // count the total number of each type of message (errors and warnings)
            int numOfErr = 0;
            int numOfWrn = 0;
            int numOfFtl = 0;
            // Reads the titles stored for every page below pages, so each of those entries must
            // have been filled by ConstructLog first.
            for (int i = 0; i < pages; i++)
            {
                numOfErr += _allErrors[i].Length;
                numOfWrn += _allWarnings[i].Length;
                numOfFtl += _allFatals[i].Length;
            }

            //crete the links table header
            HtmlNode linksHeader_errors = _htmlDocument.CreateTableHeader(string.Format("{0} {1}:{2}", LINK_TABLE_EXT_STRING, ERRORS_RESULT_TABLE_STRING, numOfErr),
                new[] { HTML_CLASS_ATT },
                new[] { "linksHeader" });
            // Each header reads like "Total number of Warnings:5", built with the same format as
            // the errors header.
            HtmlNode linksHeader_warnings = _htmlDocument.CreateTableHeader(string.Format("{0} {1}:{2}", LINK_TABLE_EXT_STRING, WARNINGS_RESULT_TABLE_STRING, numOfWrn),
                new[] { HTML_CLASS_ATT },
                new[] { "linksHeader" });
            HtmlNode linksHeader_fatals = _htmlDocument.CreateTableHeader(string.Format("{0} {1}:{2}", LINK_TABLE_EXT_STRING, FATALS_RESULT_TABLE_STRING, numOfFtl),
                new[] { HTML_CLASS_ATT },
                new[] { "linksHeader" });
            //aggregate these headers in a list, and create the row
            var rowHeaders = new List<HtmlNode> { linksHeader_errors, linksHeader_warnings, linksHeader_fatals };
            var rowHeaderup = _htmlDocument.CreateTableRowFromCells(rowHeaders, null, null);

            HtmlNode errorLinkCell;
            if (numOfErr > 0)
            {
                // Only the inner HTML of the built container is used, so the links and line breaks
                // land directly in the cell.
                errorLinkCell = _htmlDocument.CreateTableCell(ConstructSummaryMessagesLinks(basename, ANCHOR_LINK_NAME_ERR, _allErrors).InnerHtml,
                    new[] { HTML_CLASS_ATT, HTML_ALIGN_ATT },
                    new[] { "links", HTML_CENTER_ELEMENT });
            }
            else
            {
                errorLinkCell = _htmlDocument.CreateTableCell(SPACE,
                    new[] { HTML_CLASS_ATT, HTML_ALIGN_ATT },
                    new[] { "links", HTML_CENTER_ELEMENT });
            }
            
            
            HtmlNode warrningLinkCell;

            if (numOfWrn > 0)
            {
                warrningLinkCell = _htmlDocument.CreateTableCell(ConstructSummaryMessagesLinks(basename, ANCHOR_LINK_NAME_WRN, _allWarnings).InnerHtml,
                    new[] { HTML_CLASS_ATT, HTML_ALIGN_ATT },
                    new[] { "links", HTML_CENTER_ELEMENT });
            }
            else
            {
                warrningLinkCell = _htmlDocument.CreateTableCell(SPACE,
                    new[] { HTML_CLASS_ATT, HTML_ALIGN_ATT },
                    new[] { "links", HTML_CENTER_ELEMENT });
            }

            HtmlNode fatalLinkCell;

            if (numOfFtl > 0)
            {
                fatalLinkCell = _htmlDocument.CreateTableCell(ConstructSummaryMessagesLinks(basename, ANCHOR_LINK_NAME_FTL, _allFatals).InnerHtml,
                    new[] { HTML_CLASS_ATT, HTML_ALIGN_ATT },
                    new[] { "links", HTML_CENTER_ELEMENT });
            }
            else
            {
                fatalLinkCell = _htmlDocument.CreateTableCell(SPACE,
                    new[] { HTML_CLASS_ATT, HTML_ALIGN_ATT },
                    new[] { "links", HTML_CENTER_ELEMENT });
            }


            //aggregate these cells in a list, and create the row
            var rowCells = new List<HtmlNode> { errorLinkCell, warrningLinkCell, fatalLinkCell };
            var rowCellDown = _htmlDocument.CreateTableRowFromCells(rowCells, null, null);
            var resultList = new List<HtmlNode> { rowHeaderup, rowCellDown };
            // The links table is bordered, 800 pixels wide and centered on the page.
            var linksTable = _htmlDocument.CreateTableFromRows(resultList, new[] { HTML_BORDER_ATT, HTML_WIDTH_ATT }, new[] { "1", "800" });
            linksTable.Attributes.Add(HTML_ALIGN_ATT, HTML_CENTER_ELEMENT);

            return linksTable;
        }

        /// <summary>
        /// constructs a single message row in the log file table
        /// </summary>
        private HtmlNode ConstructSingleMessageRow(LoggingEvent msg)
        {
            string theMessage;
            string theLogger;
            // A LogMsg supplies the logger and message directly. Any other message object is taken
            // as its text, expected in the form "logger:message".
            if (msg.MessageObject is Logging.LogMsg)
            {
                theMessage = (msg.MessageObject as Logging.LogMsg).message;
                theLogger = (msg.MessageObject as Logging.LogMsg).Id;
            }
            else
            {
                // Message objects that are not strings fall back to the rendered text. Example:
                // "Net:Timeout" gives logger "Net" and message "Timeout". Text without a colon
                // gives logger "" and keeps the whole text as the message, because firstColon + 1
                // is 0.
                string tmpLogger = msg.MessageObject as string ?? msg.RenderedMessage ?? string.Empty;
                var firstColon = tmpLogger.IndexOf(':');
                theMessage = tmpLogger.Substring(firstColon + 1);
                theLogger = firstColon < 0 ? "" : tmpLogger.Substring(0, firstColon);
            }
            // Comment markers are removed first. Angle brackets are escaped before newlines and
            // [b] tags become markup, so the inserted <br/> and <b> are not escaped themselves.
            // Example: "a<b\n[b]x[/b]" becomes "a&lt;b<br/><b>x</b>".
            theMessage = theMessage.Replace("<!--", "");
            theMessage = theMessage.Replace("-->", "");

            //handle '<' which breaks the parser
            theMessage = theMessage.Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br/>")
                .Replace("[b]", "<b>").Replace("[/b]", "</b>");
            // Only the part of the logger text before any colon is shown, escaped. This matters
            // for LogMsg ids, since the text split above has no colon left in its logger part.
            var ind = theLogger.IndexOf(':');
            if (ind < 0)
                ind = theLogger.Length;

            var flowLoggerCell = _htmlDocument.CreateTableCell("FlowLogger", null, null); //hard-coded name for the logger of FlowApp
            var level = _htmlDocument.CreateTableCell(msg.Level.Name, null, null);
            var logger = _htmlDocument.CreateTableCell(theLogger.Length > 0 ? theLogger.Substring(0, ind).Replace("<", "&lt;").Replace(">", "&gt;") : "", null, null);
            var message = _htmlDocument.CreateTableCell(theMessage, null, null);
            var time = _htmlDocument.CreateTableCell("", null, null);

            //<a> for the time, needed if the row is an error or warning-row, for the anchor:
            var timeRef = _htmlDocument.CreateElement(HTML_A_ELEMENT);
            // The time cell holds an anchor whose text is the time of day. Error, Warn and Fatal
            // rows also get a name such as error_0; the post-increment makes the first one on each
            // page 0.
            timeRef.InnerHtml = GetTimeOfDayStringFromTimesptamp(msg.TimeStamp);
            if (msg.Level == Level.Error)
            {
                timeRef.Attributes.Add(HTML_NAME_ATT, "error_" + _errorCounter++);
            }
            if (msg.Level == Level.Warn)
            {
                timeRef.Attributes.Add(HTML_NAME_ATT, "warning_" + _warningCounter++);
            }
            if (msg.Level == Level.Fatal)
            {
                timeRef.Attributes.Add(HTML_NAME_ATT, "fatal_" + _fatalCounter++);
            }


            time.AppendChild(timeRef);

            //add all cells of the row to a list, and create the row
            var msgRowCells = new List<HtmlNode> { time, flowLoggerCell, level, logger, message };
            
            // Rows whose LogMsg has userMessage set go through CreateBoldTableRowFromCells
            // instead. Every row's class attribute is the level name, for example "ERROR".
            if (msg.MessageObject is Logging.LogMsg && ((Logging.LogMsg)msg.MessageObject).userMessage)
                return _htmlDocument.CreateBoldTableRowFromCells(msgRowCells, new[] { HTML_CLASS_ATT }, new[] { msg.Level.Name });
            
            return _htmlDocument.CreateTableRowFromCells(msgRowCells, new[] { HTML_CLASS_ATT }, new[] { msg.Level.Name });
        }

        /// <summary>
        /// Produces one link per stored title, page by page, each followed by a br. Example: with
        /// basename "run", linkName "error" and text[1][0] set, the link targets
        /// run-Part1.html#error_0, which is the anchor ConstructSingleMessageRow gave the first
        /// error on page 1.
        /// </summary>
        private HtmlNode ConstructSummaryMessagesLinks(string basename, string linkName, string[][] text)
        {
            /*
             * The messages in each page are stored in text[pagenumber][message number]
             */

            HtmlNode div = _htmlDocument.CreateElement(HTML_CENTER_ELEMENT);

            for (int i = 0; i < text.Length; i++)
            {
                for (int j = 0; j < text[i].Length; j++)
                {
                    var aLink = _htmlDocument.CreateElement(HTML_A_ELEMENT);
                    aLink.Attributes.Add(HTML_HREF_ATT, string.Format("{0}-Part{1}.html#{2}_{3}", basename, i, linkName, j));
                    aLink.InnerHtml = text[i][j];
                    div.AppendChild(aLink);
                    div.AppendChild(_htmlDocument.CreateElement(HTML_BR_ELEMENT));
                }
            }

            return div;
        }

        /// <summary>
        /// some time conversions from DateTime to string
        /// </summary>
        private string GetTimeOfDayStringFromTimesptamp(DateTime dt)
        {
            // TimeOfDay is under one day, so its default text has no day part, and a fraction only
            // when one exists. Cutting at the first '.' therefore leaves hh:mm:ss. Example:
            // 13:05:07.1234567 gives "13:05:07", and an exact 13:05:07 is kept whole.
            string timeOfDay = dt.TimeOfDay.ToString();
            int dotIndex = timeOfDay.IndexOf('.');
            if (dotIndex < 0)
                dotIndex = timeOfDay.Length;
            return timeOfDay.Substring(0, dotIndex);
        }

        /// <summary>
        /// returns the titles (logger and time) of the messages in the current log that are of a certain level
        /// </summary>
        private string[] GetMessagesTitlesAccordingToLevel(Level level)
        {
            // Builds titles of the form "logger time", for example "Net 13:05:07", taking the
            // logger the same way ConstructSingleMessageRow does. An event with no logger gives a
            // title that starts with a space.
            List<string> titles = new List<string>();

            foreach (var le in _loggingEvents)
            {
                //Check if current message matches the level we are looking for
                if (le.Level == level)
                {
                    string theLogger;
                    if (le.MessageObject is Logging.LogMsg)
                    {
                        theLogger = ((Logging.LogMsg)le.MessageObject).Id;
                    }
                    else
                    {
                        string tmpLogger = le.MessageObject as string ?? le.RenderedMessage ?? string.Empty;
                        var firstColon = tmpLogger.IndexOf(':');
                        theLogger = firstColon < 0 ? "" : tmpLogger.Substring(0, firstColon);
                    }
                    var ind = theLogger.IndexOf(':');
                    if (ind < 0)
                        ind = theLogger.Length;
                    var loggerTitle = theLogger.Length > 0 ? theLogger.Substring(0, ind).Replace("<", "&lt;").Replace(">", "&gt;") : "";
                    titles.Add(loggerTitle + " " + GetTimeOfDayStringFromTimesptamp(le.TimeStamp));
                }
            }
            return titles.ToArray();
        }

           

            /// <summary>
            /// Fixes invalid characters in the test description
            /// This allows the description to be passed "as is" by the process (app)
            /// &nbsp; and <br> are changed back to valid HTML 
            /// </summary>
            /// <param name="desc">the description provided by the process</param>
            /// <returns>a fixed description - should be valid HTML code</returns>
        private string TestDescriptionFixString(string desc)
        {
            // Example: "Step 1<br>Step 2" becomes "Step 1<br/>Step 2". Mixed-case forms such as
            // "<Br>" are left unchanged.
            string resultDesc = desc;
            // Every '&' becomes a space, so entities in the description lose their ampersand. The
            // following lines then replace the bare "nbsp" with a marker, which is restored to
            // "&nbsp; " after saving. For example, "a&nbsp;b" becomes "a <NBSP/>b", and then "a
            // &nbsp; b".
            resultDesc = resultDesc.Replace("&", " ");
            resultDesc = resultDesc.Replace("nbsp;", "<NBSP/>");
            resultDesc = resultDesc.Replace("nbsp", "<NBSP/>");
            resultDesc = resultDesc.Replace("<BR>", "<BR/>");
            resultDesc = resultDesc.Replace("<br>", "<br/>");
            return resultDesc;
        }
    }

}
