using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Reports.Structs;
using Utils;
using Utils.Configuration;

namespace ComplianceTool.Report
{
    /// <summary>
    /// The run reports the pre-work sheet is filled from: the report folders under the results
    /// folder, and for one SUT the result of each test case it ran (Pass or Fail; the latest run
    /// of a test case counts), keyed by the test name without special characters, lower-case.
    /// </summary>
    public class GeneratePreWorkSheetConfiguration
    {
        public Dictionary<string, string> Results { get; } = new Dictionary<string, string>();

        public ListLog GetLogsList()
        {
            var logs = new ListLog();
            if (Directory.Exists(AppConfig.ResultsLogsLocation))
            {
                foreach (string dir in Directory.GetDirectories(AppConfig.ResultsLogsLocation))
                {
                    string report = Path.Combine(dir, AppConfig.ResultsLogsBaseFileName);
                    if (File.Exists(report))
                    {
                        logs.AddLog(dir, File.GetLastWriteTime(report));
                    }
                }
            }
            logs.Sort();
            return logs;
        }

        /// <summary>Reads the results of the runs on the SUT; false when it ran none.</summary>
        public bool ReadLogsList(string sutName)
        {
            Results.Clear();
            ListLog logs = GetLogsList();
            for (int i = logs.Length() - 1; i >= 0; i--)
            {
                string report = logs.GetItem(i).GetBaseFileName();
                if (!File.ReadAllText(report).Contains(sutName))
                {
                    continue;
                }
                ReportRun run = XmlUtils.Deserialize<ReportRun>(report);
                foreach (ReportTestCaseTitle testCase in run.TestCases ?? new List<ReportTestCaseTitle>())
                {
                    Results[RemoveSpecialCharacters(testCase.Name).ToLower()] = testCase.Result ? "Pass" : "Fail";
                }
            }
            return Results.Any();
        }

        public string RemoveSpecialCharacters(string text)
        {
            return Regex.Replace(text ?? string.Empty, "[^A-Za-z0-9]", string.Empty);
        }
    }
}
