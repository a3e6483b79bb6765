/*
 * Builds one HTML report page from a run's XML results log and the per-test-case XML logs beside
 * it. GenerateHTMLReport deserializes the run log and renders the general, MC and parameter info
 * tables and the test summary table into separate StringBuilders. It fills placeholders in the
 * LogHeader.html template with these builders and with status counts and percentages. It then
 * appends one TestCase.html section for each listed test case whose log file exists, and finally
 * LogFooter.html, all into one UTF-8 file. GetTestStatus and GetTestStepStatus map status strings
 * and flags to a display label and a lower-case style suffix used in status-{style} classes.
 */
using Reports.Structs;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Utils;
using Utils.Configuration;

namespace Reports
{
    public class HTMLReport
    {
        /// <summary>
        /// xmlLogPath is the directory that holds the run log and the per-test logs. htmlLogsPath
        /// is the full output file path, and an existing file there is overwritten.
        /// </summary>
        public void GenerateHTMLReport(string xmlLogPath, string htmlLogsPath)
        {
            // From here on xmlLogPath names the run log file itself. The per-test logs are later
            // found through Path.GetDirectoryName(xmlLogPath).
            xmlLogPath = Path.Combine(xmlLogPath, AppConfig.ResultsLogsBaseFileName);
            ReportRun reportData = XmlUtils.Deserialize<ReportRun>(xmlLogPath);
            StringBuilder package = new StringBuilder();
            StringBuilder sutInfoDetails = new StringBuilder();
            StringBuilder paramsInfoDetails = new StringBuilder();
            StringBuilder mcInfoDetails = new StringBuilder();

            // Each general-info group becomes a div holding a titled two-column key/value table.
            // Text values are HTML-encoded but the tags are raw, so this builder is later inserted
            // unencoded into the header template.
            foreach (ReportGeneralInfo generalInfoItem in reportData.GeneralInfoList)
            {
                sutInfoDetails.AppendLine("<div class='sut-info-item'>");
                sutInfoDetails.AppendLine("<table class='table'>");
                sutInfoDetails.AppendLine("<h4>");
                sutInfoDetails.AppendLine(WebUtility.HtmlEncode(generalInfoItem.Title));
                sutInfoDetails.AppendLine("</h4>");

                foreach (ReportGeneralInfoItem item in generalInfoItem.Items)
                {
                    sutInfoDetails.AppendLine("<tr>");
                    sutInfoDetails.AppendLine("<td>");
                    sutInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Key));
                    sutInfoDetails.AppendLine("</td>");
                    sutInfoDetails.AppendLine("<td>");
                    sutInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Value));
                    sutInfoDetails.AppendLine("</td>");
                    sutInfoDetails.AppendLine("</tr>");
                }
                sutInfoDetails.AppendLine("</table>");
                sutInfoDetails.AppendLine("</div>");
            }

            // MC info uses the same shape as general info. It goes into its own builder for the
            // {MCInformation} placeholder.
            foreach (ReportMCInfo mcInfo in reportData.MCInfoList)
            {
                mcInfoDetails.AppendLine("<div class='mc-info-item'>");
                mcInfoDetails.AppendLine("<table class='table'>");
                mcInfoDetails.AppendLine("<h4>");
                mcInfoDetails.AppendLine(WebUtility.HtmlEncode(mcInfo.Title));
                mcInfoDetails.AppendLine("</h4>");

                foreach (ReportMCInfoItem item in mcInfo.Items)
                {
                    mcInfoDetails.AppendLine("<tr>");
                    mcInfoDetails.AppendLine("<td>");
                    mcInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Key));
                    mcInfoDetails.AppendLine("</td>");
                    mcInfoDetails.AppendLine("<td>");
                    mcInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Value));
                    mcInfoDetails.AppendLine("</td>");
                    mcInfoDetails.AppendLine("</tr>");
                }
                mcInfoDetails.AppendLine("</table>");
                mcInfoDetails.AppendLine("</div>");
            }

            // Parameter groups add an h5 subtitle and use four columns: name, value, type and
            // description.
            foreach (ReportParametersInfo paramInfo in reportData.ParametersInfoList)
            {
                paramsInfoDetails.AppendLine("<div class='params-info-item'>");
                paramsInfoDetails.AppendLine("<table class='table'>");
                paramsInfoDetails.AppendLine("<h4>");
                paramsInfoDetails.AppendLine(WebUtility.HtmlEncode(paramInfo.Title));
                paramsInfoDetails.AppendLine("</h4>");
                paramsInfoDetails.AppendLine("<h5>");
                paramsInfoDetails.AppendLine(WebUtility.HtmlEncode(paramInfo.SubTitle));
                paramsInfoDetails.AppendLine("</h5>");

                // The bold header row is written only when the group has items, so an empty group
                // shows just its title and subtitle.
                if (paramInfo.Items.Count > 0)
                {
                    paramsInfoDetails.AppendLine("<tr>");
                    paramsInfoDetails.AppendLine("<td style=\"font-weight: bold; width: 200px;\">");
                    paramsInfoDetails.AppendLine("Name");
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("<td style=\"font-weight: bold; width: 200px;\">");
                    paramsInfoDetails.AppendLine("Value");
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("<td style=\"font-weight: bold; width: 150px;\">");
                    paramsInfoDetails.AppendLine("Type");
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("<td style=\"font-weight: bold;\">");
                    paramsInfoDetails.AppendLine("Description");
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("</tr>");
                }

                foreach (ReportParametersInfoItem item in paramInfo.Items)
                {
                    paramsInfoDetails.AppendLine("<tr>");
                    paramsInfoDetails.AppendLine("<td style=\"width: 200px;\">");
                    paramsInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Key));
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("<td style=\"width: 200px;\">");
                    paramsInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Value));
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("<td style=\"width: 150px;\">");
                    paramsInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Type));
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("<td>");
                    paramsInfoDetails.AppendLine(WebUtility.HtmlEncode(item.Description));
                    paramsInfoDetails.AppendLine("</td>");
                    paramsInfoDetails.AppendLine("</tr>");
                }

                paramsInfoDetails.AppendLine("</table>");
                paramsInfoDetails.AppendLine("</div>");
            }

            // The display name is the first space-separated token of Package, reduced to a file
            // name without extension. For example, "Suite.pkg extra" gives "Suite.pkg", then
            // "Suite".
            string packageName = reportData.Package.Split(' ').FirstOrDefault();
            if (packageName != null)
            {
                packageName = Path.GetFileNameWithoutExtension(packageName);
            }
            else
            {
                packageName = "";
            }
            package.AppendLine($"<table class='table testcase'> <tr><td style=\"width:44%; font-size: 16px; font-weight: bold;\">{WebUtility.HtmlEncode(packageName)} Tests Details:</td> <td align=\"center\">");  
            
            package.AppendLine("<a id=\"btnFilterMode_Pass\" onclick=\"updateDisplay_FailureOrAll_TC('btnFilterMode_Pass')\" style=\"font: 13px arial;color:#1d5286\">Passing only<span class=\"tooltipbarPassed\">Click to view Passed tests</span></a>");
            package.AppendLine("<a style=\"font: 13px arial;color:#1d5286\">&nbsp;|&nbsp;</a>");
            package.AppendLine("<a id=\"btnFilterMode_Failure\" onclick=\"updateDisplay_FailureOrAll_TC('btnFilterMode_Failure')\" style=\"font: 13px arial;color:#1d5286\">Failure only<span class=\"tooltipbarFailed\">Click to view Failed tests</span></a>");
            package.AppendLine("<a style=\"font: 13px arial;color:#1d5286\">&nbsp;|&nbsp;</a>");
            package.AppendLine("<a id=\"btnFilterMode_Aborted\" onclick=\"updateDisplay_FailureOrAll_TC('btnFilterMode_Aborted')\" style=\"font: 13px arial;color:#1d5286\">Aborted only<span class=\"tooltipbarAborted\">Click to view Aborted tests</span></a>");
            package.AppendLine("<a style=\"font: 13px arial;color:#1d5286\">&nbsp;|&nbsp;</a>");
            package.AppendLine("<a id=\"btnFilterMode_Skipped\" onclick=\"updateDisplay_FailureOrAll_TC('btnFilterMode_Skipped')\" style=\"font: 13px arial;color:#1d5286\">Skipped only<span class=\"tooltipbarSkipped\">Click to view Skipped tests</span></a>");
            package.AppendLine("<a style=\"font: 13px arial;color:#1d5286\">&nbsp;|&nbsp;</a>");
            package.AppendLine("<a id=\"btnFilterMode_NotRunning\" onclick=\"updateDisplay_FailureOrAll_TC('btnFilterMode_NotRunning')\" style=\"font: 13px arial;color:#1d5286\">Not Running<span class=\"tooltipbarNotRunning\">Click to view Not Running tests</span></a>");
            package.AppendLine("<a style=\"font: 13px arial;color:#1d5286\">&nbsp;|&nbsp;</a>");
            package.AppendLine("<a id=\"btnFilterMode_All\" onclick=\"updateDisplay_FailureOrAll_TC('btnFilterMode_All')\" style=\"font: bolder 13px arial;color:#1d5286\">All<span class=\"tooltipbarAll\">Click to view All tests</span></a>");
            package.AppendLine("</td>  </tr> </table>");
            package.AppendLine("<div>");
            package.AppendLine($"<input type=\"hidden\" id=\"NumberOfTests\" value='{reportData.TestCases.Count}' />");
            package.AppendLine("<input type=\"hidden\" id=\"hdnFilterMode\" value='All' />");
            package.AppendLine("</div>");
            package.AppendLine("<table class='table testcase'>");             
            package.AppendLine("<tr>");
            package.AppendLine("<th>");
            package.AppendLine("ID");
            package.AppendLine("</th>");
            package.AppendLine("<th>");
            package.AppendLine("Test Name");
            package.AppendLine("</th>");
            package.AppendLine("<th>");
            package.AppendLine("Iteration Number" );
            package.AppendLine("</th>");
            package.AppendLine("<th>");
            package.AppendLine("Status");
            package.AppendLine("</th>");
            package.AppendLine("</tr>");

            // i numbers the hidden input in each summary row 1, 2, 3…, giving ids TestCase1tr,
            // TestCase2tr and so on. Each input carries Result as its value and Status_Result as
            // its name, for example Done_False. These sit alongside the filter links and the
            // NumberOfTests and hdnFilterMode inputs emitted above.
            int i = 1;
            foreach (var title in reportData.TestCases)
            {

                package.AppendLine("<tr>");
                package.AppendLine($"<input  type='hidden' id='{"TestCase"}{i}tr' value='{title.Result.ToString()}' name='{title.Status + "_" + title.Result.ToString()}' />");
                package.AppendLine("<td>");
                package.AppendLine(title.ID.ToString());
                package.AppendLine("</td>");
                package.AppendLine("<td>");
                // titleLink becomes the anchor key for this test case. For example,
                // logs/My%20Test.xml unescapes to logs/My Test.xml, loses its spaces to become
                // logs/MyTest.xml, then drops the directory and extension to give MyTest. The
                // detail section derives the same key for {TestCaseLink}, so the two derivations
                // must stay in step for the links to land.
                string titleLink = title.Link;
                if (!string.IsNullOrEmpty(titleLink))
                {
                    titleLink = Uri.UnescapeDataString(titleLink);
                    titleLink = titleLink.Trim().Replace(" ", "");
                    titleLink = Path.GetFileNameWithoutExtension(titleLink);
                }

                // Item1 is the label shown in the badge, and Item2 is the style suffix.
                Tuple<string, string> titleStatusTuple = GetTestStatus(title.Status, title.RetriedOrContinued, title.Result);

                // By default the link jumps to the test-case section and calls ShowTestcaseTable
                // with the ids Table{key} and btn{key}.
                string href = $"<a href=\"#{titleLink}\" onclick=\"ShowTestcaseTable('Table{titleLink}','btn{titleLink}')\">";
                // For a failed test the link instead targets the first step whose Result is false
                // and whose status is Run or Done. That step is read from the per-test log next to
                // the run log, and the anchor becomes {key}_TestBlock{step ID}.
                if (titleStatusTuple.Item1 == "Failed")
                {
                    string titleLogPath = Path.Combine(Path.GetDirectoryName(xmlLogPath), title.Link);
                    if (File.Exists(titleLogPath))
                    {
                        var testCaseData = XmlUtils.Deserialize<ReportTestCase>(titleLogPath);
                        var failedTestStep = testCaseData.Steps.Where(r => (!r.Result && (r.Status == "Run" || r.Status == "Done"))).FirstOrDefault();
                        href = $"<a href=\"#{titleLink}_{"TestBlock"}{failedTestStep.ID}\" onclick=\"navigateToFailedTestBlock('{titleLink}','{titleLink}_{"TestBlock"}{failedTestStep.ID}')\">";
                    }
                }

                // Only tests with a non-empty link key get an anchor; the others show their name
                // as plain text.
                if (!string.IsNullOrEmpty(titleLink))
                {
                    package.AppendLine(href);
                    package.AppendLine(WebUtility.HtmlEncode(title.Name));
                    package.AppendLine("</a>");
                }
                else
                {
                    package.AppendLine(WebUtility.HtmlEncode(title.Name));
                }
                package.AppendLine("</td>");

                package.AppendLine("<td>");
                package.AppendLine($"{title.IterationNumber} / {title.Loops}");
                package.AppendLine("</td>");

                package.AppendLine("<td>");
                // The status cell wraps the badge in the same link as the name cell.
                if (!string.IsNullOrEmpty(titleLink))
                {
                    package.AppendLine(href);
                    package.AppendLine($"<span class='status-box status-{titleStatusTuple.Item2.ToLower()}'>");
                    package.AppendLine(titleStatusTuple.Item1);
                    package.AppendLine("</span>");
                    package.AppendLine("</a>");
                }
                else
                {
                    package.AppendLine($"<span class='status-box status-{titleStatusTuple.Item2.ToLower()}'>");
                    package.AppendLine(titleStatusTuple.Item1);
                    package.AppendLine("</span>");
                }
                package.AppendLine("</td>");
                package.AppendLine("</tr>");
                i++;
            }
            package.AppendLine("</table>");

            // The header is built fully in memory and written before any test-case section. The
            // page order is therefore header, then one section per test in TestCases order, then
            // footer.
            using (FileStream fs = new FileStream(htmlLogsPath, FileMode.Create))
            {
                string headerHtml = File.ReadAllText(Path.Combine(AppConfig.HTMLLogsFormatLocation, "LogHeader.html"));
                // string.Replace substitutes every occurrence of a placeholder. Builder contents
                // are inserted as they are because they are already markup, while scalar values
                // from the log are HTML-encoded first.
                headerHtml = headerHtml.Replace("{PETSBaseLog}", package.ToString());
                headerHtml = headerHtml.Replace("{PackageName}", WebUtility.HtmlEncode(reportData.Package));
                headerHtml = headerHtml.Replace("{SUTInformation}", sutInfoDetails.ToString());
                headerHtml = headerHtml.Replace("{PackageRunDate}", WebUtility.HtmlEncode(reportData.StartTimeStamp));
                headerHtml = headerHtml.Replace("{MCInformation}", mcInfoDetails.ToString());
                headerHtml = headerHtml.Replace("{ParamsInformation}", paramsInfoDetails.ToString());
                headerHtml = headerHtml.Replace("{PMPETSVersion}", WebUtility.HtmlEncode(reportData.Version));
                headerHtml = headerHtml.Replace("{LocalAgentVersion}", WebUtility.HtmlEncode(reportData.LocalAgentVersion));
                // Only the exact value SystemScopeLog.html produces a link, pointing to the file
                // named by AppConfig.SystemScopeOutputFileName. Any other value is shown as
                // encoded text.
                if (reportData.SystemScopeLogFile == "SystemScopeLog.html")
                {
                    headerHtml = headerHtml.Replace("{SUTSysScopeInformation}", $"To view System Scope log, Please click <a href='{AppConfig.SystemScopeOutputFileName}' target='_blank'> here </a>");
                }
                else
                {
                    headerHtml = headerHtml.Replace("{SUTSysScopeInformation}", WebUtility.HtmlEncode(reportData.SystemScopeLogFile));
                }

                // Passed and failed both cover the statuses Running and Done and are split by
                // Result alone, ignoring RetriedOrContinued. NotRunning and Deselected share one
                // bucket. A case with any other status falls into no bucket.
                int passedTests = reportData.TestCases.Count(r => (r.Result && ((r.Status == "Running") || (r.Status == "Done"))));
                int abortedTests = reportData.TestCases.Count(r => r.Status == "Aborted");
                int failedTests = reportData.TestCases.Count(r => (!r.Result && ((r.Status == "Running") || (r.Status == "Done"))));
                int notRunTests = reportData.TestCases.Count(r => (r.Status == "NotRunning") || (r.Status == "Deselected"));
                int skippedTests = reportData.TestCases.Count(r => r.Status == "ConditionSkip");
                // Each count fills two differently named placeholders in the template.
                headerHtml = headerHtml.Replace("{PETSPassedTestsNo}", passedTests.ToString());
                headerHtml = headerHtml.Replace("{PETSAbortedTestsNo}", abortedTests.ToString());
                headerHtml = headerHtml.Replace("{PETSFailedTestsNo}", failedTests.ToString());
                headerHtml = headerHtml.Replace("{PETSNotRunTestsNo}", notRunTests.ToString());
                headerHtml = headerHtml.Replace("{PETSSkippedTestsNo}", skippedTests.ToString());
                headerHtml = headerHtml.Replace("{passId}", passedTests.ToString());
                headerHtml = headerHtml.Replace("{abortId}", abortedTests.ToString());
                headerHtml = headerHtml.Replace("{failedTests}", failedTests.ToString());
                headerHtml = headerHtml.Replace("{notrunId}", notRunTests.ToString());
                headerHtml = headerHtml.Replace("{skipId}", skippedTests.ToString());

                // The total is the sum of the five buckets, so statuses outside them are left out
                // of the denominator. For example, 8 passed, 1 failed and 1 aborted give a total
                // of 10. Format 0.0% then renders 8/10 as 80.0% and 1/10 as 10.0%.
                int totalTests = passedTests + abortedTests + failedTests + notRunTests + skippedTests;
                double passTestPr = ((double)passedTests / totalTests);
                double failedTestsPr = ((double)failedTests / totalTests);
                double abortTestsPr = ((double)abortedTests / totalTests);
                double notRunTestsPr = ((double)notRunTests / totalTests);
                double skippedTestsPr = ((double)skippedTests / totalTests);
                headerHtml = headerHtml.Replace("{passPrId}", passTestPr.ToString("0.0%"));
                headerHtml = headerHtml.Replace("{abortPrId}", abortTestsPr.ToString("0.0%"));
                headerHtml = headerHtml.Replace("{failPrId}", failedTestsPr.ToString("0.0%"));
                headerHtml = headerHtml.Replace("{notrunPrId}", notRunTestsPr.ToString("0.0%"));
                headerHtml = headerHtml.Replace("{skipPrId}", skippedTestsPr.ToString("0.0%"));

                // Encoding.UTF8 makes the StreamWriter write a byte-order mark at the start of the
                // file.
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.WriteLine(headerHtml);
                    sw.Flush();

                    // Deselected and NotRunning cases get no detail section. A case whose log file
                    // is missing is skipped without error.
                    foreach (var title in reportData.TestCases.Where(r => (r.Status != "Deselected") && (r.Status != "NotRunning")))
                    {
                        string titleLogPath = Path.Combine(Path.GetDirectoryName(xmlLogPath), title.Link);
                        if (File.Exists(titleLogPath))
                        {
                            ReportTestCase testCaseData = XmlUtils.Deserialize<ReportTestCase>(titleLogPath);

                            // The anchor key is recomputed as in the summary table so that
                            // {TestCaseLink} matches the summary hrefs. This version omits the
                            // Trim.
                            string titleLink = title.Link;
                            if (!string.IsNullOrEmpty(titleLink))
                            {
                                titleLink = Uri.UnescapeDataString(titleLink);
                                titleLink = titleLink.Replace(" ", "");
                                titleLink = Path.GetFileNameWithoutExtension(titleLink);
                            }

                            // count is each step's 1-based position and forms its TestBlock ids.
                            // subCount counts the sub-test heading rows given a PassTB id and is
                            // reported as {SubTestsCount}.
                            StringBuilder steps = new StringBuilder();
                            int count = 1;
                            int subCount = 0;

                            foreach (var testStep in testCaseData.Steps)
                            {
                                // A step that carries SubTestName gets a sub-test heading row
                                // before its own row.
                                if (!string.IsNullOrEmpty(testStep.SubTestName))
                                {
                                    // failedTB is the first failing step (Run, Done or Aborted) at
                                    // or after this step's ID, and subTestSteps are the sub-test
                                    // steps up to it. For example, take sub-test steps 2, 5 and 9
                                    // with a failure at 7. At step 2 the last sub-test step up to
                                    // 7 is 5, not 2, so step 2 gets PassTB_0. At step 5 the last
                                    // one is 5 itself, so its heading gets no id.
                                    var failedTB = testCaseData.Steps.Where(r => (!r.Result && (r.Status == "Run" || r.Status == "Done" || r.Status == "Aborted") && r.ID >= testStep.ID)).FirstOrDefault();
                                    var subTestSteps = testCaseData.Steps.Where(r => (r.SubTestName != null && r.SubTestName.Length > 0 && r.ID <= failedTB.ID));
                                    // When both lookups have a Name, only the heading of the last
                                    // sub-test before the failure stays without an id. Every other
                                    // heading gets {key}_PassTB_{n}.
                                    if (subTestSteps.LastOrDefault().Name != null && failedTB.Name != null)
                                    {
                                        if (testStep.ID == subTestSteps.LastOrDefault().ID)
                                        {
                                            steps.AppendLine($"<tr class='sub-test'>");
                                        }
                                        else
                                        {
                                            steps.AppendLine($"<tr id='{titleLink}_PassTB_{subCount}' class='sub-test' style='display: table-row;'>");
                                            subCount++;
                                        }
                                    }
                                    else
                                    {
                                        // When either lookup lacks a Name, the heading always gets
                                        // a PassTB id and increments subCount.
                                        steps.AppendLine($"<tr id='{titleLink}_PassTB_{subCount}' class='sub-test' style='display: table-row;'>");
                                        subCount++;
                                    }
                                    steps.AppendLine("<td>");
                                    steps.AppendLine("</td>");
                                    steps.AppendLine("<td>");
                                    steps.AppendLine(WebUtility.HtmlEncode(testStep.SubTestName));
                                    steps.AppendLine("</td>");
                                    steps.AppendLine("<td>");
                                    steps.AppendLine("</td>");
                                    steps.AppendLine("<td>");
                                    steps.AppendLine("</td>");
                                    steps.AppendLine("</tr>");
                                }
                                steps.AppendLine("<tr>");
                                // This hidden input gets the id {key}_TestBlock{count}tr, the
                                // value Result and the name Status_Result, for example Run_True.
                                steps.AppendLine($"<input  type='hidden' id='{titleLink}_{"TestBlock"}{count}tr' value='{testStep.Result.ToString()}' name='{testStep.Status + "_" + testStep.Result.ToString()}' />");
                                steps.AppendLine("<td>");
                                steps.AppendLine(testStep.ID.ToString());
                                steps.AppendLine("</td>");
                                steps.AppendLine("<td>");
                                steps.AppendLine($"<b>{WebUtility.HtmlEncode(testStep.Name)}</b>");
                                steps.AppendLine("<br />");
                                steps.AppendLine("<span class='step-description'>");
                                steps.AppendLine(WebUtility.HtmlEncode(testStep.Description));
                                steps.AppendLine("</span>");
                                steps.AppendLine("</td>");

                                steps.AppendLine("<td>");
                                // The step status also depends on isMandatory; see
                                // GetTestStepStatus.
                                var testStatusTuple = GetTestStepStatus(testStep.Status, testStep.RetriedOrContinued, testStep.Result, testStep.isMandatory);
                                steps.AppendLine($"<span class='status-box status-{testStatusTuple.Item2.ToLower()}'>");
                                steps.AppendLine(testStatusTuple.Item1);
                                steps.AppendLine("</span>");
                                steps.AppendLine("</td>");

                                steps.AppendLine("<td class='log-align'>");
                                // The Show button appears only when the step has actions, but the
                                // hidden div is always emitted. ShowHideDiv receives the div id
                                // and the button id.
                                if (testStep.ActionsLog.Count > 0)
                                {
                                    steps.AppendLine($"<input id='{titleLink}_{"TestBlock"}{count}btn' class='btn' type='button' value='Show' onclick=\"ShowHideDiv('{titleLink}_{"TestBlock"}{count}', '{titleLink}_{"TestBlock"}{count}btn' )\" />");
                                }
                                steps.AppendLine($"<div id='{titleLink}_{"TestBlock"}{count}' style='display: none;' >");
                                foreach (var actionEntry in testStep.ActionsLog)
                                {
                                    // Encoding runs before Started: and Finished: are wrapped in
                                    // <b>, otherwise the inserted tags would themselves be
                                    // escaped.
                                    string actionTimeStamp = WebUtility.HtmlEncode(actionEntry.TimeStamp).Replace("Finished:", "<b>Finished:</b>");
                                    actionTimeStamp = actionTimeStamp.Replace("Started:", "<b>Started:</b>");
                                    steps.AppendLine($"{actionTimeStamp}");
                                    steps.AppendLine("<br />");
                                    steps.AppendLine($"<b>Action:</b> {WebUtility.HtmlEncode(actionEntry.Action)}");
                                    steps.AppendLine("<br />");
                                    steps.AppendLine($"<b>Result:</b> {WebUtility.HtmlEncode(actionEntry.Result)}");
                                    steps.AppendLine("<br />");
                                    steps.AppendLine("<hr />");
                                    steps.AppendLine("<br />");                                    
                                }
                                steps.AppendLine("</div>");
                                steps.AppendLine("</td>");
                                steps.AppendLine("</tr>");
                                count++;
                            }

                            // TestCase.html is read from disk again for every test case and filled
                            // with the step rows and summary values.
                            var testCaseHtml = File.ReadAllText(Path.Combine(AppConfig.HTMLLogsFormatLocation, "TestCase.html"));
                            Tuple<string, string> statusTuple = GetTestStatus(title.Status, title.RetriedOrContinued, title.Result);
                            testCaseHtml = testCaseHtml.Replace("{TestStepsList}", steps.ToString());
                            testCaseHtml = testCaseHtml.Replace("{TestCaseLink}", titleLink);
                            testCaseHtml = testCaseHtml.Replace("{TestCaseName}", WebUtility.HtmlEncode(testCaseData.Name));
                            testCaseHtml = testCaseHtml.Replace("{TestBlocksCount}", testCaseData.Steps.Count.ToString());
                            // This counts only the PassTB-tagged headings, not every sub-test
                            // heading.
                            testCaseHtml = testCaseHtml.Replace("{SubTestsCount}", subCount.ToString());
                            // Here the iteration reads "3 of 5", whereas the summary table shows
                            // "3 / 5".
                            testCaseHtml = testCaseHtml.Replace("{TestIterationNumber}", $"{title.IterationNumber} of {title.Loops}");
                            testCaseHtml = testCaseHtml.Replace("{TestStatus}", statusTuple.Item1);
                            testCaseHtml = testCaseHtml.Replace("{TestStatusStyle}", statusTuple.Item2.ToLower());

                            sw.WriteLine(testCaseHtml);
                            sw.Flush();
                        }
                    }

                    // The footer ends the page. StreamWriter.Close also closes the underlying
                    // FileStream.
                    string footerHtml = File.ReadAllText(Path.Combine(AppConfig.HTMLLogsFormatLocation, "LogFooter.html"));
                    sw.WriteLine(footerHtml);
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Maps a test-case Status and two flags to a (label, style) pair, starting from
        /// (Deselected, deselected). The first if sets plain Passed. The else-if chain after it
        /// runs on its own, so a retried Running or Done case becomes (Passed, warning) whatever
        /// its Result. For example, Done, retried, Result false gives (Passed, warning).
        /// </summary>
        private static Tuple<string, string> GetTestStatus(string Status, bool RetriedOrContinued, bool Result)
        {
            string testStatus = "Deselected";
            string testStatusStyle = "deselected";
            if (Result && !RetriedOrContinued)
            {
                if (Status == "Running" || Status == "Done")
                {
                    testStatus = "Passed";
                    testStatusStyle = "passed";
                }
            }
            // This chain is not an else of the check above. For a plain pass none of its branches
            // match, so (Passed, passed) stands.
            if (RetriedOrContinued && (Status == "Running" || Status == "Done"))
            {
                testStatus = "Passed";
                testStatusStyle = "warning";
            }
            else if (!Result && (Status == "Running" || Status == "Done"))
            {
                testStatus = "Failed";
                testStatusStyle = "failed";
            }
            else if (Status == "Aborted")
            {
                testStatus = "Aborted";
                testStatusStyle = "aborted";
            }
            else if (Result && Status == "NotRunning")
            {
                testStatus = "NotRunning";
                testStatusStyle = "deselected";
            }
            else if (Status == "ConditionSkip")
            {
                testStatus = "Condition Skip";
                testStatusStyle = "skipped";
            }
            return new Tuple<string, string>(testStatus, testStatusStyle);
        }

        /// <summary>
        /// Step statuses use Run rather than Running, and the first matching branch wins. A pass is
        /// styled passed, or warning when retried. A failed non-mandatory step is (Failed, warning)
        /// and a failed mandatory step is (Failed, failed). ConditionSkip needs Result true, and
        /// anything unmatched stays (Deselected, deselected).
        /// </summary>
        private static Tuple<string, string> GetTestStepStatus(string Status, bool RetriedOrContinued, bool Result, bool IsMandatory)
        {
            string testStatus = "Deselected";
            string testStatusStyle = "deselected";
            if (Result && ((Status == "Run") || (Status == "Done")))
            {
                if (!RetriedOrContinued)
                {
                    testStatus = "Passed";
                    testStatusStyle = "passed";
                }
                else
                {
                    testStatus = "Passed";
                    testStatusStyle = "warning";
                }
            }
            else if (!IsMandatory && !Result && (Status == "Run" || Status == "Done"))
            {
                testStatus = "Failed";
                testStatusStyle = "warning";
            }
            else if (!Result && (Status == "Run" || Status == "Done"))
            {
                testStatus = "Failed";
                testStatusStyle = "failed";
            }
            else if (Status == "Aborted")
            {
                testStatus = "Aborted";
                testStatusStyle = "aborted";
            }
            else if (Result && Status == "ConditionSkip")
            {
                testStatus = "Condition Skip";
                testStatusStyle = "skipped";
            }

            return new Tuple<string, string>(testStatus, testStatusStyle);
        }
    }
}
