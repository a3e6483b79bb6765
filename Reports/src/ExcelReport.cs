/*
 * Fills a spreadsheet XML template with the results of a test run and saves it as a new file.
 * GenerateExcelReport loads the template named in configuration, finds the Table of five named
 * worksheets and hands each to one Insert method. Each Insert method first puts package rows after
 * the table's columns, then appends its data rows at the end. Test-case rows get a status derived
 * from each case's Result, Status and retry flag, and step details come from per-case report files
 * read from XMLReportDirectory. Rows are built by CreateXElement (seven-cell result rows) or
 * CreateSutXElement (merged info rows), and any exception is logged and shown in an error dialog
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Utils.Configuration;
using Utils;
using Reports.Structs;
using log4net;


namespace Reports
{
    /// <summary>
    /// The only instance state is XMLReportDirectory, which is read when per-case report files are
    /// loaded; everything else is passed in on each call.
    /// </summary>
    public class ExcelReport
    {
        /// <summary>
        /// Row kind chosen by callers. In result sheets it picks the cell style in CreateXElement;
        /// in the info sheets CreateSutXElement reads TestCase as a group heading, SubTest as a
        /// subheading and TestStep as a key/value line.
        /// </summary>
        private enum RowTypes { TestCase, TestStep, SubTest, Test };

        /// <summary>
        /// Each member name, through ToString(), is written as an ss:StyleID value, so it must
        /// match a Style ID defined in the template; renaming a member changes the emitted ID.
        /// </summary>
        private enum CellStyles
        {
            Default,
            sEmptyCellFirstColumn,
            sTitleCell,
            sTestCaseCell,
            sTestCaseSecondCell,
            sTestStepCell,
            sTestStepCellBoldedTop,
            sPackageInfo,
            sSheetTitle,
            sSheetTableHeader,
            sInfoHeader,
            sInfoName,
            sInfoSubName,
            sInfoValue,
            sWarning,
            sPass,
            sSkip,
            sTestCaseDetailed
        }

        /// <summary>
        /// Each error log call below is guarded by IsErrorEnabled, so the message is only built
        /// when error logging is on.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(FileReport));
        private const string _statusFail = "Fail";
        /// <summary>
        /// Shown for a step that is not mandatory, was run and failed; CreateXElement gives this
        /// status the warning style instead of the plain row style.
        /// </summary>
        private const string _statusFailWithWarning = "Fail <!>";
        private const string _statusPass = "Pass";
        private const string _statusAborted = "Aborted";
        private const string _statusFullyManual = "FullyManual";
        private const string _statusNotRun = "NotRunning";// not run TC in COE/CS
        private const string _statusNotRunTB = "NotRun"; // not run testbench
        private const string _statusDeselected = "Deselected";
        private const string _statusConditionSkip = "ConditionSkip";
        /// <summary>
        /// Base folder for test-case report files: each case's Link is combined with it before
        /// deserializing, so it must be set before GenerateExcelReport runs for any case that has a
        /// Link.
        /// </summary>
        public string XMLReportDirectory { get; set; }

        /// <summary>
        /// Builds the summary sheet: package rows, then one row per test case, and for a failed
        /// case with a report link, one row per sub-test.
        /// </summary>
        private void InsertPreWorkData(ref XElement preWorkTable, ReportRun report, XNamespace ss)
        {
            InsertPackageInfo(ref preWorkTable, report, ss);

            foreach (var tc in report.TestCases)
            {
                bool retried = false;
                string resStatus;
                // Status precedence: a retried or continued case that reached Running or Done
                // counts as Pass and is flagged so its result cell gets the warning style;
                // otherwise a false Result means Fail unless the status is Aborted or
                // ConditionSkip; otherwise the listed statuses are shown as they are and anything
                // else is Pass. Example: Result false with status ConditionSkip gives
                // ConditionSkip; Result true with status Done gives Pass.
                if (tc.RetriedOrContinued && (tc.Status == "Running" || tc.Status == "Done"))
                {
                    resStatus = _statusPass;
                    retried = true;
                }
                else if (!tc.Result && tc.Status != _statusAborted && tc.Status != _statusConditionSkip)
                {
                    resStatus = _statusFail;
                }
                else
                {
                    switch (tc.Status)
                    {
                        case _statusAborted:
                            resStatus = _statusAborted;
                            break;

                        case _statusNotRun:
                        case _statusFullyManual:
                        case _statusDeselected:
                        case _statusConditionSkip:
                            resStatus = tc.Status;
                            break;

                        default:
                            resStatus = _statusPass;
                            break;
                    }
                }

                string failureReason = null;
                ReportTestCase tb = new ReportTestCase();
                // Step details are loaded only for a failed case with a report link; otherwise the
                // empty instance stays, and the Steps check below decides whether sub-test rows
                // follow. The reason is the result text of the last logged action with a non-null
                // result among failed steps.
                if (!tc.Result && !string.IsNullOrEmpty(tc.Link))
                {
                    tb = GetTestCaseDetailsFromReportFile(tc.Link);

                    failureReason =
                        (from step in tb.Steps
                         from action in step.ActionsLog
                         where action.Result != null && !step.Result
                         select action.Result)
                        .LastOrDefault();
                }
                string name = tc.Name;
                // A looped case gets its iteration in the name, e.g. Loops 3 and IterationNumber 2
                // give "Name [Iteration 2 of 3]"; with one loop the name is unchanged.
                if (tc.Loops > 1)
                {
                    name = string.Format("{0} [Iteration {1} of {2}]", name, tc.IterationNumber, tc.Loops);
                }
                XElement testcaseRow = CreateXElement(tc.ID, name, tc.Description, resStatus, retried, failureReason, null, RowTypes.TestCase, ss);
                preWorkTable.Add(testcaseRow);

                if (tb.Steps != null)
                {
                    // Only steps with a SubTestName produce rows here; plain steps are either
                    // consumed by the walk below or skipped without a row. The index is also
                    // advanced inside the body, so the for-increment then moves past the last
                    // walked step.
                    for (int tbIndex = 0; tbIndex < tb.Steps.Count; tbIndex++)
                    {
                        var testStep = tb.Steps[tbIndex];
                        string sTestStepResult = string.Empty;
                        bool deslectedTestStep = false;
                        bool abortedTestStep = false;
                        bool notRunTestStep = false;
                        if (!string.IsNullOrEmpty(testStep.SubTestName))
                        {
                            // When the named step passed, the walk moves over the following
                            // unnamed steps while the current one passed, so it ends on the first
                            // failing walked step or just before the next named step. Example: [A
                            // named pass, b pass, c fail, d pass, E named] walks to c, shows Fail
                            // for A, and d gets no row.
                            if (tb.Steps[tbIndex].Result && tbIndex + 1 < tb.Steps.Count)
                            {
                                while (tbIndex + 1 < tb.Steps.Count && tb.Steps[tbIndex].Result && string.IsNullOrEmpty(tb.Steps[tbIndex + 1].SubTestName))
                                {
                                    tbIndex++;

                                    if (tb.Steps[tbIndex].Status == _statusDeselected)
                                    {
                                        deslectedTestStep = true;
                                    }
                                    // This tests tb.Steps[tbIndex], the step just walked, so the
                                    // aborted and not-run flags depend on each walked step's
                                    // status.
                                    if (tb.Steps[tbIndex].Status == _statusAborted)
                                    {
                                        abortedTestStep = true;
                                    }
                                    else if (tb.Steps[tbIndex].Status == _statusNotRunTB)
                                    {
                                        notRunTestStep = true;
                                    }
                                }
                            }
                            // Flag order decides the shown result: a deselected walked step wins
                            // over an aborted one, then not-run; only with no flag set do the
                            // result of the step the walk stopped on and the case status decide.
                            if (deslectedTestStep)
                            {
                                sTestStepResult = _statusDeselected;
                            }
                            else if (abortedTestStep || (!testStep.Result && testStep.Status == _statusAborted))
                            {
                                sTestStepResult = _statusAborted;
                            }
                            else if (notRunTestStep)
                            {
                                sTestStepResult = _statusNotRun;
                            }
                            else
                            {
                                // tb.Steps[tbIndex] is the last walked step, or the named step
                                // itself when no walk happened; when it passed, the case's own
                                // status is shown for FullyManual, NotRunning, ConditionSkip and
                                // Deselected cases.
                                sTestStepResult = !tb.Steps[tbIndex].Result ? _statusFail :
                                        tc.Status == _statusFullyManual ? _statusFullyManual :
                                        tc.Status == _statusNotRun ? _statusNotRun :
                                        tc.Status == _statusConditionSkip ? _statusConditionSkip :
                                        tc.Status == _statusDeselected ? _statusDeselected :
                                        _statusPass;
                            }
                            // The filter uses the named step's result, and the walk only runs when
                            // that step passed, so a reason appears only when no walk happened,
                            // and then it comes from the named step's own action log.
                            string testStepreasons =
                                (from action in tb.Steps[tbIndex].ActionsLog
                                 where action.Result != null && !testStep.Result
                                 select action.Result)
                                .LastOrDefault();
                            // Sub-test rows show the SubTestName and never carry the retry warning
                            // flag.
                            preWorkTable.Add(CreateXElement(testStep.ID, testStep.SubTestName, testStep.Description, sTestStepResult, false, testStepreasons, null, RowTypes.SubTest, ss));
                        }
                    }
                }
            }
        }

        // Insert package ,date , and prepared by in the excel report 
        private static void InsertPackageInfo(ref XElement preWorkTable, ReportRun report, XNamespace ss)
        {
            // Six rows: a title, a blank row, package, run date, a "Prepared By:" line with no
            // value, and another blank row.
            List<XElement> packageInfoSheet = new List<XElement>();
            packageInfoSheet.Add(AddTitleRow(ss, "Intel(R) Platform Enablement Test Suite"));
            packageInfoSheet.Add(AddPackageInfoRow(ss, null, null));
            packageInfoSheet.Add(AddPackageInfoRow(ss, "Package:", report.Package));
            packageInfoSheet.Add(AddPackageInfoRow(ss, "Run Date:", report.StartTimeStamp));
            packageInfoSheet.Add(AddPackageInfoRow(ss, "Prepared By:", null));
            packageInfoSheet.Add(AddPackageInfoRow(ss, null, null));
            // The rows go directly after the table's last Column element, so they sit above any
            // rows the template already holds, while later Add calls append below those. The table
            // needs at least one ss:Column; with none, LastOrDefault yields null and the call
            // throws, which GenerateExcelReport's catch reports.
            preWorkTable.Descendants(ss + "Column").LastOrDefault().AddAfterSelf(packageInfoSheet);

        }

        //Add Element type row to insert package data 
        private static XElement AddPackageInfoRow(XNamespace ss, string dataKey, string dataValue)
        {
            // The key, five spaces and the value become one text in a cell spanning seven columns
            // (MergeAcross 6). A null key still leaves the five spaces and a null value adds
            // nothing, so two nulls give a blank-looking row.
            return new XElement(new XElement(ss + "Row",
                                                new XAttribute(ss + "Height", 20),
                                                new XElement(ss + "Cell",
                                                            new XAttribute(ss + "StyleID", CellStyles.sPackageInfo.ToString()),
                                                            new XAttribute(ss + "MergeAcross", "6"),
                                                     new XElement(ss + "Data",
                                                            new XAttribute(ss + "Type", "String"),
                                                            dataKey + "     ",
                                                            dataValue))));
        }

        //Add Element type row to insert title row 
        private static XElement AddTitleRow(XNamespace ss, string dataKey)
        {
            // Same seven-column merged layout as the package rows, but taller (35 instead of 20)
            // and with the sheet-title style.
            return new XElement(new XElement(ss + "Row",
                                                new XAttribute(ss + "Height", 35),
                                                new XElement(ss + "Cell",
                                                            new XAttribute(ss + "StyleID", CellStyles.sSheetTitle.ToString()),
                                                            new XAttribute(ss + "MergeAcross", "6"),
                                                     new XElement(ss + "Data",
                                                            new XAttribute(ss + "Type", "String"),
                                                            dataKey))));
        }

        //Add Element type row to insert data 
        private static XElement AddTableHeaderRow(XNamespace ss, string dataKey)
        {
            // Heading row for the info sheets; callers append it at the end of the table, after
            // the template's own rows.
            return new XElement(new XElement(ss + "Row",
                                                new XAttribute(ss + "Height", 20),
                                                new XElement(ss + "Cell",
                                                            new XAttribute(ss + "StyleID", CellStyles.sSheetTableHeader.ToString()),
                                                            new XAttribute(ss + "MergeAcross", "6"),
                                                     new XElement(ss + "Data",
                                                            new XAttribute(ss + "Type", "String"),
                                                            dataKey))));
        }

        /// <summary>
        /// Builds the detailed sheet: unlike the summary, step details are loaded for every case
        /// with a report link, passed or not, and every step gets its own row.
        /// </summary>
        private void InsertVerboseData(ref XElement verboseTable, ReportRun report, XNamespace ss)
        {
            InsertPackageInfo(ref verboseTable, report, ss);

            foreach (var tc in report.TestCases)
            {
                #region TC
                bool retried = false;
                string resStatus;
                // Same status rules as the summary sheet, so both sheets show the same result for
                // a case.
                if (tc.RetriedOrContinued && (tc.Status == "Running" || tc.Status == "Done"))
                {
                    resStatus = _statusPass;
                    retried = true;
                }
                else if (!tc.Result && tc.Status != _statusAborted && tc.Status != _statusConditionSkip)
                {
                    resStatus = _statusFail;
                }
                else
                {
                    switch (tc.Status)
                    {
                        case _statusAborted:
                            resStatus = _statusAborted;
                            break;

                        case _statusNotRun:
                        case _statusFullyManual:
                        case _statusDeselected:
                        case _statusConditionSkip:
                            resStatus = tc.Status;
                            break;

                        default:
                            resStatus = _statusPass;
                            break;
                    }
                }
                #endregion
                #region reason
                // Starts empty so a case without step details gets an empty reason cell.
                string failureReason = "";

                ReportTestCase tb;
                if (!string.IsNullOrEmpty(tc.Link))
                {
                    tb = GetTestCaseDetailsFromReportFile(tc.Link);
                }
                else
                {
                    tb = new ReportTestCase();
                }

                // The Where tests the case's Result, not the step's, so it keeps all steps of a
                // failed case and none of a passed one; a passed case with steps thus gets a null
                // reason.
                if (tb.Steps != null)
                {
                    failureReason =
                        (from step in tb.Steps.Where(tc_ => !tc.Result)
                         from action in step.ActionsLog
                         where action.Result != null && !step.Result
                         select action.Result)
                        .LastOrDefault();
                }
                #endregion
                string name = tc.Name;
                if (tc.Loops > 1)
                {
                    name = string.Format("{0} [Iteration {1} of {2}]", name, tc.IterationNumber, tc.Loops);
                }
                XElement testcaseRow = CreateXElement(tc.ID, name, tc.Description, resStatus, retried, failureReason, null, RowTypes.TestCase, ss);
                verboseTable.Add(testcaseRow);
                #region test steps
                if (tb.Steps != null)
                {
                    foreach (var testStep in tb.Steps)
                    {
                        string sTestStepResult = string.Empty;
                        // Step result precedence: Aborted status first; then a failed, run,
                        // non-mandatory step shows "Fail <!>"; then any other failure shows Fail;
                        // then ConditionSkip, Deselected, and step status NotRun shown as
                        // NotRunning; any other passed step is Pass.
                        if (testStep.Status == _statusAborted)
                        {
                            sTestStepResult = _statusAborted;
                        }
                        else if (!testStep.isMandatory && !testStep.Result && testStep.Status == "Run")
                        {
                            sTestStepResult = _statusFailWithWarning;
                        }
                        else
                        {
                            sTestStepResult = !testStep.Result ? _statusFail :
                                                    testStep.Status == _statusConditionSkip ? _statusConditionSkip : testStep.Status == _statusDeselected ? _statusDeselected :
                                                    testStep.Status == _statusNotRunTB ? _statusNotRun : _statusPass;
                        }
                        string stepFailureReason =
                            (from action in testStep.ActionsLog
                             where action.Result != null && !testStep.Result
                             select action.Result)
                            .LastOrDefault();
                        // A step carrying a SubTestName is drawn as a sub-test row with the
                        // bold-top style; other steps use the plain step style.
                        RowTypes rowtype = string.IsNullOrEmpty(testStep.SubTestName) ? RowTypes.TestStep : RowTypes.SubTest;
                        // Drops everything up to and including the first dot, e.g. "Setup.Install"
                        // becomes "Install"; a name with no dot is kept whole because IndexOf
                        // gives -1 and the substring starts at 0.
                        string testStepName = testStep.Name.Substring(testStep.Name.IndexOf('.') + 1);
                        verboseTable.Add(CreateXElement(testStep.ID, testStepName, testStep.Description, sTestStepResult, false, stepFailureReason, null, rowtype, ss));
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Deserializes one test case's report file; Link is taken relative to XMLReportDirectory,
        /// and Path.Combine returns the Link itself when it is rooted.
        /// </summary>
        private ReportTestCase GetTestCaseDetailsFromReportFile(string testCaseReportFile)
        {
            return XmlUtils.Deserialize<ReportTestCase>(Path.Combine(XMLReportDirectory, testCaseReportFile));
        }

        /// <summary>
        /// Fills the system-under-test sheet from GeneralInfoList: for each group a heading and a
        /// blank row, then one key/value row per item, and a closing blank row only when there are
        /// items.
        /// </summary>
        private static void InsertSutData(ref XElement SutTable, ReportRun report, XNamespace ss)
        {
            InsertPackageInfo(ref SutTable, report, ss);
            List<XElement> packageInfoSheet = new List<XElement>();
            packageInfoSheet.Add(AddTableHeaderRow(ss, "System Under Test Information"));
            SutTable.Add(packageInfoSheet);

            foreach (var key in report.GeneralInfoList)
            {
                SutTable.Add(CreateSutXElement(key.Title, "", RowTypes.TestCase, ss, false));
                SutTable.Add(CreateSutXElement(null, null, RowTypes.TestCase, ss, true));    // Empty Row (i.e Valuse ="" , No style)
                if (key.Items != null && key.Items.Count > 0)
                {
                    foreach (var item in key.Items)
                    {
                        SutTable.Add(CreateSutXElement(item.Key, item.Value, RowTypes.TestStep, ss, false));
                    }
                    SutTable.Add(CreateSutXElement(null, null, RowTypes.TestCase, ss, true));  // Empty Row (i.e Valuse ="" , No style)
                }
            }
        }
        /// <summary>
        /// Same layout as the system-under-test sheet, fed from MCInfoList.
        /// </summary>
        private static void InsertMCData(ref XElement mcTable, ReportRun report, XNamespace ss)
        {
            InsertPackageInfo(ref mcTable, report, ss);
            List<XElement> packageInfoSheet = new List<XElement>();
            packageInfoSheet.Add(AddTableHeaderRow(ss, "Management Console Information"));
            mcTable.Add(packageInfoSheet);

            foreach (var key in report.MCInfoList)
            {
                mcTable.Add(CreateSutXElement(key.Title, "", RowTypes.TestCase, ss, false));
                mcTable.Add(CreateSutXElement(null, null, RowTypes.TestCase, ss, true));
                if (key.Items != null && key.Items.Count > 0)
                {
                    foreach (var item in key.Items)
                    {
                        mcTable.Add(CreateSutXElement(item.Key, item.Value, RowTypes.TestStep, ss, false));
                    }
                    mcTable.Add(CreateSutXElement(null, null, RowTypes.TestCase, ss, true));
                }
            }
        }
        /// <summary>
        /// Entries without a SubTitle start a section (heading plus blank row); entries with a
        /// SubTitle add only a subheading, so their items follow it with no gap.
        /// </summary>
        private static void InsertparamData(ref XElement paramTable, ReportRun report, XNamespace ss)
        {
            InsertPackageInfo(ref paramTable, report, ss);
            List<XElement> packageInfoSheet = new List<XElement>();
            packageInfoSheet.Add(AddTableHeaderRow(ss, "General and Package Parameters"));
            paramTable.Add(packageInfoSheet);

            foreach (var key in report.ParametersInfoList)
            {
                if (string.IsNullOrEmpty(key.SubTitle))
                {
                    // i.e this Item is a Parameter 
                    paramTable.Add(CreateSutXElement(key.Title, "", RowTypes.TestCase, ss, false));
                    paramTable.Add(CreateSutXElement(null, null, RowTypes.TestCase, ss, true));    // Empty Row (i.e Valuse ="" , No style)
                }
                else
                {
                    // i.e this Item is a Title 
                    paramTable.Add(CreateSutXElement(key.SubTitle, "", RowTypes.SubTest, ss, false));
                }
                if (key.Items != null && key.Items.Count > 0)
                {
                    foreach (var item in key.Items)
                    {
                        paramTable.Add(CreateSutXElement(item.Key, item.Value, RowTypes.TestStep, ss, false));
                    }
                    paramTable.Add(CreateSutXElement(null, null, RowTypes.TestCase, ss, true));    // Empty Row (i.e Valuse ="" , No style)
                }
            }
        }

        /// <summary>
        /// Builds a seven-cell result row: ID, name, description, result, reason, comment and an
        /// empty last cell. A null name, description, reason or comment leaves that Data element
        /// without text.
        /// </summary>
        private static XElement CreateXElement(int id, string name, string description, string tbResult, bool passwarning, string failureReason, string comment, RowTypes rowType, XNamespace ss)
        {
            string cellStyle = CellStyles.sTitleCell.ToString();

            switch (rowType)
            {
                case RowTypes.TestCase:
                    // Test-case rows alternate shading by ID parity: ID 5 gets sTestCaseCell and
                    // ID 6 gets sTestCaseSecondCell. A negative odd ID has remainder -1, so it
                    // gets the second style.
                    cellStyle = ((id % 2) == 1) ? CellStyles.sTestCaseCell.ToString() : CellStyles.sTestCaseSecondCell.ToString();
                    break;
                case RowTypes.SubTest:
                    cellStyle = CellStyles.sTestStepCellBoldedTop.ToString();
                    break;
                case RowTypes.TestStep:
                    cellStyle = CellStyles.sTestStepCell.ToString();
                    break;
                // Any other row kind keeps sTitleCell.
                default:
                    break;
            }

            // The name cell of a test-case row gets the detailed style. The result cell is styled
            // by its text: Pass gets sPass, or sWarning when passwarning marks a retried case;
            // ConditionSkip gets sSkip; "Fail <!>" gets sWarning; all others, Fail included, use
            // the row style.
            return new XElement(ss + "Row",
                                new XElement(ss + "Cell",
                                             new XAttribute(ss + "StyleID", cellStyle),
                                             new XElement(ss + "Data",
                                                          new XAttribute(ss + "Type", "String"), id)),
                                new XElement(ss + "Cell",
                                             new XAttribute(ss + "StyleID", (rowType == RowTypes.TestCase ? CellStyles.sTestCaseDetailed.ToString() : cellStyle)),
                                             new XElement(ss + "Data",
                                                          new XAttribute(ss + "Type", "String"), name)),
                                new XElement(ss + "Cell",
                                             new XAttribute(ss + "StyleID", cellStyle),
                                             new XElement(ss + "Data",
                                                          new XAttribute(ss + "Type", "String"), description)),
                                new XElement(ss + "Cell",
                                             new XAttribute(ss + "StyleID", ((tbResult == _statusPass) ? (passwarning == true ? CellStyles.sWarning.ToString() : CellStyles.sPass.ToString()) : ((tbResult == _statusConditionSkip) ? CellStyles.sSkip.ToString() : ((tbResult == _statusFailWithWarning) ? CellStyles.sWarning.ToString() : cellStyle)))),
                                             new XElement(ss + "Data",
                                                          new XAttribute(ss + "Type", "String"), tbResult)),
                                new XElement(ss + "Cell",
                                             new XAttribute(ss + "StyleID", cellStyle),
                                             new XElement(ss + "Data",
                                                          new XAttribute(ss + "Type", "String"), failureReason)),
                                new XElement(ss + "Cell",
                                             new XAttribute(ss + "StyleID", cellStyle),
                                             new XElement(ss + "Data",
                                                          new XAttribute(ss + "Type", "String"), comment)),
                                new XElement(ss + "Cell",
                                             new XAttribute(ss + "StyleID", cellStyle)));
        }

        /// <summary>
        /// Builds one info-sheet row spanning seven columns. The starting row is a single merged
        /// cell with the value style and no Data; it is returned as it is when emptyrow is set or
        /// the row kind is Test.
        /// </summary>
        private static XElement CreateSutXElement(string name, string description, RowTypes rowType, XNamespace ss, bool emptyrow)
        {
            string cellStyle = CellStyles.sTestCaseCell.ToString(); // default cell style is nothing related to SUT & MC Sheets
            XElement row = new XElement(new XElement(ss + "Row",
                                            new XElement(ss + "Cell",
                                                        new XAttribute(ss + "StyleID", CellStyles.sInfoValue.ToString()),
                                                        new XAttribute(ss + "MergeAcross", "6"))));
            if (!emptyrow)
                switch (rowType)
                {
                    // Group heading in one seven-column merged cell; the description is not shown.
                    case RowTypes.TestCase:
                        cellStyle = CellStyles.sInfoHeader.ToString();
                        row = new XElement(ss + "Row",
                                            new XElement(ss + "Cell",
                                                        new XAttribute(ss + "StyleID", cellStyle),
                                                        new XAttribute(ss + "MergeAcross", "6"),
                                                        new XElement(ss + "Data",
                                                                    new XAttribute(ss + "Type", "String"), name)));
                        break;
                    case RowTypes.SubTest:
                        cellStyle = CellStyles.sInfoSubName.ToString();
                        row = new XElement(ss + "Row",
                                            new XElement(ss + "Cell",
                                                        new XAttribute(ss + "StyleID", cellStyle),
                                                        new XAttribute(ss + "MergeAcross", "6"),
                                                        new XElement(ss + "Data",
                                                                    new XAttribute(ss + "Type", "String"), name)));
                        break;
                    // Key/value line: the key cell spans two columns (MergeAcross 1) and the value
                    // cell five (MergeAcross 4), together matching the seven columns of the
                    // heading rows.
                    case RowTypes.TestStep:
                        cellStyle = CellStyles.sInfoName.ToString();
                        row = new XElement(ss + "Row",
                                                new XElement(ss + "Cell",
                                                             new XAttribute(ss + "StyleID", cellStyle),
                                                             new XAttribute(ss + "MergeAcross", "1"),
                                                             new XElement(ss + "Data",
                                                                          new XAttribute(ss + "Type", "String"), name)),
                                                new XElement(ss + "Cell",
                                                             new XAttribute(ss + "StyleID", CellStyles.sInfoValue.ToString()),
                                                             new XAttribute(ss + "MergeAcross", "4"),
                                                             new XElement(ss + "Data",
                                                                          new XAttribute(ss + "Type", "String"), description)));
                        break;
                    default:
                        break;
                }
            return row;
        }

        /// <summary>
        /// Writes the filled template into directory, creating the folder if needed. Failures are
        /// not thrown to the caller; they are logged and reported in an error dialog.
        /// </summary>
        public void GenerateExcelReport(string directory, string fileName, ReportRun report)
        {
            try
            {
                // The output name always ends in "Spreadsheet.xls". The content is the template's
                // Excel XML, not a binary workbook.
                string filePath = Path.Combine(directory, string.Format("{0}Spreadsheet.xls", fileName));


                // The template path comes from configuration. A missing file is logged and shown
                // to the user, but execution goes on, so the Load below throws and the outer catch
                // reports it as an internal error.
                string fileToLoad = AppConfig.SpreadSheetDefinitionFile;
                if (!File.Exists(fileToLoad))
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Could not find spreadsheet definition file: " + fileToLoad);

                    UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Error, "Unable to find spreadsheet definition file: " + fileToLoad);
                }

                XDocument doc = XDocument.Load(fileToLoad);
                // SpreadsheetML namespace; every element and attribute, including ss:Name and
                // ss:StyleID, is matched and written in it.
                XNamespace ss = XNamespace.Get("urn:schemas-microsoft-com:office:spreadsheet");


                // Each sheet is found by its ss:Name and the first Table inside it; a missing
                // sheet or table is logged, that sheet stays as in the template, and the other
                // sheets are still filled.
                XElement preWorkTable = doc.Descendants(ss + "Worksheet").Where(x => (string)x.Attribute(ss + "Name") == "PreWork").Descendants(ss + "Table").FirstOrDefault();
                if (preWorkTable != null)
                {
                    InsertPreWorkData(ref preWorkTable, report, ss);
                }
                else
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Could not find prework worksheet's table");
                }

                XElement verboseTable = doc.Descendants(ss + "Worksheet").Where(x => (string)x.Attribute(ss + "Name") == "Verbose").Descendants(ss + "Table").FirstOrDefault();
                if (verboseTable != null)
                {
                    InsertVerboseData(ref verboseTable, report, ss);
                }
                else
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Could not find verbose worksheet's table");
                }

                XElement SutTable = doc.Descendants(ss + "Worksheet").Where(x => (string)x.Attribute(ss + "Name") == "SUT Info").Descendants(ss + "Table").FirstOrDefault();
                if (SutTable != null)
                {
                    InsertSutData(ref SutTable, report, ss);
                }
                else
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Could not find verbose worksheet's table");
                }


                XElement mcTable = doc.Descendants(ss + "Worksheet").Where(x => (string)x.Attribute(ss + "Name") == "MC Info").Descendants(ss + "Table").FirstOrDefault();
                if (mcTable != null)
                {
                    InsertMCData(ref mcTable, report, ss);
                }
                else
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Could not find verbose worksheet's table");
                }

                XElement paramTable = doc.Descendants(ss + "Worksheet").Where(x => (string)x.Attribute(ss + "Name") == "Parameters").Descendants(ss + "Table").FirstOrDefault();
                if (paramTable != null)
                {
                    InsertparamData(ref paramTable, report, ss);
                }
                else
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Could not find verbose worksheet's table");
                }

                // The template is filled before the output folder is created; if creation fails,
                // the error is shown and Save still runs, and a failure there lands in the catch
                // below.
                if (!Directory.Exists(directory))
                {
                    try
                    {
                        Directory.CreateDirectory(directory);
                    }
                    catch (Exception ex)
                    {
                        if (_debugLog.IsErrorEnabled)
                            _debugLog.ErrorFormat("Unable to Create Directory: " + directory, ex.Message, ex.Source);

                        UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Error, "Unable to Create Directory: " + directory);
                    }
                }
                // Saving to the path overwrites any existing file of that name.
                doc.Save(filePath);

            }
            catch (Exception eGenerateReport)
            {
                // Any exception from loading, filling or saving ends here, in which case the
                // output file may not have been written.
                if (_debugLog.IsErrorEnabled)
                    _debugLog.ErrorFormat("internal error occured while generating excel report", eGenerateReport.Message, eGenerateReport.Source);
                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Error, "Internal Error Occured While Generating Excel Report File.");

            }
        }
    }
}
