/*
 * Turns test results into on-screen viewers and turns a host-information XML document into an HTML
 * fragment. ViewReport and ViewPackageReport find an already open viewer form through
 * Application.OpenForms, or create one, then point it at a test, step or package and bring it
 * forward. ParseSysScopeData walks fixed paths under /SysScope_Data/XML_exported_from_SysScope and
 * writes one div-wrapped table per section, with each name and value HTML-encoded. The only state
 * the methods touch is the application's set of open forms, so repeated calls reuse windows
 * instead of stacking new ones.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ComplianceTool.Report
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls; the report builder is static
    /// and needs no instance.
    /// </summary>
    public class ReportHelper
    {
        /// <summary>
        /// A non-empty stepName opens a single test's XML log at that step in a LogTcViewer. A null
        /// or empty stepName sends the request to the shared LogViewer window, optionally selecting
        /// a test by name.
        /// </summary>
        public void ViewReport(bool gotoFirstLog, string testName, string stepName, int? stepIndex)
        {
            // This branch depends only on stepName; testName alone never opens a LogTcViewer.
            if (!string.IsNullOrEmpty(stepName))
            {
                // OfType returns a lazy query over the open forms, so Any and SingleOrDefault
                // below each scan the current list again.
                var openTransactionLogs = Application.OpenForms.OfType<LogTcViewer>();
                // Combining with an empty first part leaves testName + ".xml" unchanged, so the
                // path is resolved against the process's current directory. For example, a
                // testName of "Login" becomes "Login.xml".
                string reportPath = Path.Combine("", testName + ".xml");

                // Returns quietly when the log file is absent, so no viewer is opened and the
                // caller gets no error.
                if (!File.Exists(reportPath)) return;

                LogTcViewer existingReport = null;

                if (openTransactionLogs.Any())
                {
                    // Matches viewers by comparing each TcReportUri with a Uri built from the same
                    // relative or absolute path. SingleOrDefault expects at most one match and
                    // throws if two open viewers show the same report.
                    existingReport = openTransactionLogs.SingleOrDefault(s => s.TcReportUri.Equals(new Uri(reportPath, UriKind.RelativeOrAbsolute)));
                }

                if (existingReport != null)
                {
                    // An existing viewer for this report is reused: it moves to the requested step
                    // and comes to the front. stepIndex is read through .Value here, so this path
                    // assumes the caller passes a value.
                    existingReport.ScrollAndExpand(reportPath, stepName, stepIndex.Value);
                    existingReport.BringToFront();
                }
                else if (existingReport == null)
                {
                    // No viewer shows this report yet, so a new one is created. It receives the
                    // nullable stepIndex as it stands.
                    var transactionLogForm = new LogTcViewer(reportPath, stepName, stepIndex);
                    transactionLogForm.Show();
                }
            }
            else
            {
                // Only the first open LogViewer is used, so there is at most one shared log window
                // per call path.
                var logBundle = Application.OpenForms.OfType<LogViewer>().FirstOrDefault();
                var reusing = false;

                // Records whether the window already existed. Only a reused window needs
                // RefreshReport at the end; a new one is shown for the first time.
                if (logBundle == null)
                {
                    logBundle = new LogViewer();
                }
                else
                {
                    reusing = true;
                }

                // An empty testName leaves the window's current TestName as it is, which keeps
                // whatever selection it already had.
                if (!string.IsNullOrEmpty(testName))
                {
                    logBundle.TestName = testName;
                }

                // Runs after TestName is set, so the reset to the first entry applies to the newly
                // chosen test.
                if (gotoFirstLog)
                {
                    logBundle.ZeroSelectedIndex();
                }

                // Restores a minimized window first. Without this, BringToFront and Show would
                // leave it on the taskbar.
                if (logBundle.WindowState == FormWindowState.Minimized)
                {
                    logBundle.WindowState = FormWindowState.Normal;
                }

                // Brings the window forward and shows it in one step, whether the form is new or
                // already open.
                logBundle.BringToFront();
                logBundle.Show();

                // The refresh runs last, after the window is visible and its TestName and index
                // have been set.
                if (reusing)
                {
                    logBundle.RefreshReport();
                }
            }
        }

        /// <summary>
        /// Shows the shared LogViewer with the named package selected. It follows the same reuse
        /// pattern as the LogViewer branch of ViewReport but never changes TestName.
        /// </summary>
        public void ViewPackageReport(string packageName)
        {
            LogViewer logViewer;
            var reusing = false;

            // Takes the first open LogViewer, the same window that ViewReport's LogViewer branch
            // uses.
            logViewer = Application.OpenForms.OfType<LogViewer>().FirstOrDefault();

            if (logViewer == null)
            {
                logViewer = new LogViewer();
            }
            else
            {
                reusing = true;
            }

            // Restores a minimized window before it is shown, as in ViewReport.
            if (logViewer.WindowState == FormWindowState.Minimized)
            {
                logViewer.WindowState = FormWindowState.Normal;
            }

            // Here Show comes before the selection, whereas ViewReport sets TestName before Show.
            // The package is chosen on a form that is already displayed.
            logViewer.Show();

            // The package name goes to the viewer unchanged. How it is matched to an entry depends
            // on LogViewer.
            logViewer.SpecificIndex(packageName);

            logViewer.BringToFront();

            // Only a window that was already open is refreshed, and only after the package
            // selection above.
            if (reusing)
            {
                logViewer.RefreshReport();
            }
        }

        /// <summary>
        /// Every XML-derived string passes through this encoder before it reaches the HTML, so
        /// characters such as &lt; and &amp; in names and values appear as text, not markup. A null
        /// input comes back as null, which AppendLine writes as an empty line.
        /// </summary>
        private static string HtmlText(string text)
        {
            return WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Builds the HTML in a fixed section order: Host, OS, Wireless, LAN, ICC, Drivers, BIOS
        /// version, BIOS, PCH, Battery, Processor and AMT. A null document gives an empty string.
        /// </summary>
        public static string ParseSysScopeData(XmlDocument sysScop)
        {
            // One builder collects every section. Each AppendLine adds a line break, which HTML
            // treats as whitespace.
            var strBld = new StringBuilder();

            // Every section below sits inside this check, so a null document skips all of them and
            // reaches the return with an empty builder.
            if (sysScop != null)
            {
                // The path ends in Group/key, so keys from every Host_Information Group are
                // gathered into one table.
                var nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/Host_Information/Group/key");

                // Each section uses the same shape: a div with class sys-info-item, then a table,
                // then an h4 heading, then one row per key with two cells. Stylesheets that target
                // these classes depend on that shape.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                // The heading is the Name of the first matching Group only, even when the keys
                // above came from several groups. If no Group has a Name, the ?. gives null and
                // the heading is empty.
                strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectSingleNode(
                    "/SysScope_Data/XML_exported_from_SysScope/Host_Information/Group/@Name")?.Value));
                strBld.AppendLine("</h4>");

                // With no matching keys the loop does nothing, so the section still appears as a
                // heading over an empty table.
                for (var i = 0; i < nodes.Count; i++)
                {
                    // A key without a name or value attribute gives an empty cell instead of
                    // throwing. For example, <key name="Model"/> produces the row Model and an
                    // empty cell.
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                // Closes this section before the next one starts, so each section is its own block
                // with no nesting.
                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");

                // OS Information
                nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/OS_Information/key");

                // OS keys are read directly under OS_Information, not inside a Group, so this
                // heading is fixed text and not taken from the XML.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                strBld.AppendLine("OS Information");
                strBld.AppendLine("</h4>");

                for (var i = 0; i < nodes.Count; i++)
                {
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");

                // Wireless_Information
                var nodesList = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/Wireless_Information/Group");

                // Sections built this way (Wireless, LAN, BIOS_Information and Processor) produce
                // one div per Group. Three wireless groups give three tables in document order.
                for (var i = 0; i < nodesList.Count; i++)
                {
                    var wlanNode = nodesList.Item(i);

                    strBld.AppendLine("<div class='sys-info-item'>");
                    strBld.AppendLine(@"<table class='table'>");
                    strBld.AppendLine("<h4>");
                    // The i-th group is paired with the i-th Name attribute found across all
                    // groups of this section. This query runs again on every pass of the loop.
                    strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectNodes(
                        "/SysScope_Data/XML_exported_from_SysScope/Wireless_Information/Group/@Name").Item(i).Value));
                    strBld.AppendLine("</h4>");

                    // Iterates every child node, not only key elements. A comment or text node
                    // inside a Group has no attributes, so it becomes a row with two empty cells.
                    for (var j = 0; j < wlanNode.ChildNodes.Count; j++)
                    {
                        string name = wlanNode.ChildNodes.Item(j).SelectSingleNode("@name")?.Value ?? string.Empty;
                        string value = wlanNode.ChildNodes.Item(j).SelectSingleNode("@value")?.Value ?? string.Empty;

                        strBld.AppendLine("<tr>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(name));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(value));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("</tr>");
                    }

                    strBld.AppendLine("</table>");
                    strBld.AppendLine("</div>");
                }

                // LAN_Information
                var lanNodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/LAN_Information/Group");

                // LAN groups follow the same per-Group layout as Wireless: one table per Group,
                // headed by its Name.
                for (var i = 0; i < lanNodes.Count; i++)
                {
                    var lanNode = lanNodes.Item(i);

                    strBld.AppendLine("<div class='sys-info-item'>");
                    strBld.AppendLine(@"<table class='table'>");
                    strBld.AppendLine("<h4>");
                    strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectNodes(
                        "/SysScope_Data/XML_exported_from_SysScope/LAN_Information/Group/@Name").Item(i).Value));
                    strBld.AppendLine("</h4>");

                    for (var j = 0; j < lanNode.ChildNodes.Count; j++)
                    {
                        string name = lanNode.ChildNodes.Item(j).SelectSingleNode("@name")?.Value ?? string.Empty;
                        string value = lanNode.ChildNodes.Item(j).SelectSingleNode("@value")?.Value ?? string.Empty;

                        strBld.AppendLine("<tr>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(name));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(value));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("</tr>");
                    }

                    strBld.AppendLine("</table>");
                    strBld.AppendLine("</div>");
                }

                // ICC_Information
                nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/ICC_Information/Group/key");

                // ICC uses the merged layout like Host_Information: keys from all groups go into
                // one table, headed by the first group's Name.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectSingleNode(
                    "/SysScope_Data/XML_exported_from_SysScope/ICC_Information/Group/@Name")?.Value));
                strBld.AppendLine("</h4>");

                for (var i = 0; i < nodes.Count; i++)
                {
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");


                // Drivers
                nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/Drivers/key");

                // Driver keys sit directly under Drivers, so the heading is fixed text and there
                // is one table.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                strBld.AppendLine("Drivers");
                strBld.AppendLine("</h4>");

                for (var i = 0; i < nodes.Count; i++)
                {
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");


                // BIOS_Version_Information
                nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/BIOS_Version_Information/key");

                // BIOS version keys are flat as well, with a fixed heading. This section is
                // separate from the per-Group BIOS_Information tables that follow.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                strBld.AppendLine("BIOS Version Information");
                strBld.AppendLine("</h4>");

                for (var i = 0; i < nodes.Count; i++)
                {
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");


                // BIOS_Information
                var biosInfoNodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/BIOS_Information/Group");

                // BIOS_Information produces one table per Group, each headed by the Name at the
                // same index.
                for (var i = 0; i < biosInfoNodes.Count; i++)
                {
                    var biosInformationNode = biosInfoNodes.Item(i);

                    strBld.AppendLine("<div class='sys-info-item'>");
                    strBld.AppendLine(@"<table class='table'>");
                    strBld.AppendLine("<h4>");
                    strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectNodes(
                        "/SysScope_Data/XML_exported_from_SysScope/BIOS_Information/Group/@Name").Item(i).Value));
                    strBld.AppendLine("</h4>");

                    for (var j = 0; j < biosInformationNode.ChildNodes.Count; j++)
                    {
                        string name =
                            biosInformationNode.ChildNodes.Item(j).SelectSingleNode("@name")?.Value ?? string.Empty;
                        string value =
                            biosInformationNode.ChildNodes.Item(j).SelectSingleNode("@value")?.Value ?? string.Empty;

                        strBld.AppendLine("<tr>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(name));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(value));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("</tr>");
                    }

                    strBld.AppendLine("</table>");
                    strBld.AppendLine("</div>");
                }


                // PCH_Information
                nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/PCH_Information/Group/key");

                // PCH uses the merged layout: every Group's keys in one table, headed by the first
                // Group's Name.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectSingleNode(
                    "/SysScope_Data/XML_exported_from_SysScope/PCH_Information/Group/@Name")?.Value));
                strBld.AppendLine("</h4>");

                for (var i = 0; i < nodes.Count; i++)
                {
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");


                // Battery_Information
                nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/Battery_Information/key");

                // Battery keys are read directly under Battery_Information, with a fixed heading.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                strBld.AppendLine("Battery Information");
                strBld.AppendLine("</h4>");

                for (var i = 0; i < nodes.Count; i++)
                {
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");


                // Processor_Information
                var procNodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/Processor_Information/Group");

                // Processor information produces one table per Group, each taking the Name
                // attribute at the same index.
                for (var i = 0; i < procNodes.Count; i++)
                {
                    var procNode = procNodes.Item(i);

                    strBld.AppendLine("<div class='sys-info-item'>");
                    strBld.AppendLine(@"<table class='table'>");
                    strBld.AppendLine("<h4>");
                    strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectNodes(
                        "/SysScope_Data/XML_exported_from_SysScope/Processor_Information/Group/@Name").Item(i).Value));
                    strBld.AppendLine("</h4>");

                    for (var j = 0; j < procNode.ChildNodes.Count; j++)
                    {
                        string name = procNode.ChildNodes.Item(j).SelectSingleNode("@name")?.Value ?? string.Empty;
                        string value = procNode.ChildNodes.Item(j).SelectSingleNode("@value")?.Value ?? string.Empty;

                        strBld.AppendLine("<tr>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(name));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("<td>");
                        strBld.AppendLine(HtmlText(value));
                        strBld.AppendLine("</td>");
                        strBld.AppendLine("</tr>");
                    }

                    strBld.AppendLine("</table>");
                    strBld.AppendLine("</div>");
                }


                // AMT_Information
                nodes = sysScop.DocumentElement.SelectNodes(
                    "/SysScope_Data/XML_exported_from_SysScope/AMT_Information/Group/key");

                // AMT is the last section and uses the merged layout with the first Group's Name
                // as its heading.
                strBld.AppendLine("<div class='sys-info-item'>");
                strBld.AppendLine(@"<table class='table'>");
                strBld.AppendLine("<h4>");
                strBld.AppendLine(HtmlText(sysScop.DocumentElement.SelectSingleNode(
                    "/SysScope_Data/XML_exported_from_SysScope/AMT_Information/Group/@Name")?.Value));
                strBld.AppendLine("</h4>");

                for (var i = 0; i < nodes.Count; i++)
                {
                    string name = nodes.Item(i).SelectSingleNode("@name")?.Value ?? string.Empty;
                    string value = nodes.Item(i).SelectSingleNode("@value")?.Value ?? string.Empty;

                    strBld.AppendLine("<tr>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(name));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("<td>");
                    strBld.AppendLine(HtmlText(value));
                    strBld.AppendLine("</td>");
                    strBld.AppendLine("</tr>");
                }

                strBld.AppendLine("</table>");
                strBld.AppendLine("</div>");
            }

            // Returns a fragment, not a full page: there is no html or body wrapper, only the
            // section divs in order. For a null document it returns an empty string.
            return strBld.ToString();
        }
    }
}
