using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Reports.Structs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;

namespace Reports
{
    /// <summary>
    /// Report kept as XML files in its own folder under AppConfig.ResultsLogsLocation: the run
    /// (AppConfig.ResultsLogsBaseFileName) and one file per test case, named by its title's Link.
    /// </summary>
    public class FileReport : IReport
    {
        private ReportRun _run;

        public string DirectoryName { get; private set; }

        public string ReportDirectory { get; private set; }

        public string PackagesResultOutputPath { get; set; }

        public FileReport(string packageName, string packageRelativePath)
        {
            DateTime start = DateTime.Now;
            DirectoryName = string.Format("{0}_{1:yyyy-MM-dd_HH-mm-ss}", packageName, start);
            ReportDirectory = Path.Combine(AppConfig.ResultsLogsLocation, DirectoryName);
            Directory.CreateDirectory(ReportDirectory);
            _run = new ReportRun
            {
                StartTimeStamp = start.ToString(),
                Package = string.IsNullOrEmpty(packageRelativePath) ? packageName : packageRelativePath,
                GeneralInfoList = new List<ReportGeneralInfo>(),
                ParametersInfoList = new List<ReportParametersInfo>(),
                MCInfoList = new List<ReportMCInfo>(),
                PackageParams = new List<ReportPackageParameters>(),
                TestCases = new List<ReportTestCaseTitle>()
            };
        }

        public void AddGeneralReportInformation(ReportGeneralInfo generalInfoSection)
        {
            _run.GeneralInfoList.Add(generalInfoSection);
        }

        public void AddParametersReportInformation(ReportParametersInfo parametersInfoSection)
        {
            _run.ParametersInfoList.Add(parametersInfoSection);
        }

        public void SetSysScopeInformation(string sysScopeLogFile, bool isError = false)
        {
            _run.SystemScopeLogFile = sysScopeLogFile;
        }

        public void SetPackageParametersInfo(GenericEntity entity)
        {
            if (entity != null)
            {
                _run.PackageParams.Add(new ReportPackageParameters { Name = "SUT", Value = entity.UniqueName });
            }
        }

        public void SetMCInfo()
        {
            ReportMCInfo mcInfo = new ReportMCInfo("Machine");
            mcInfo.AddItem("Name", Environment.MachineName);
            mcInfo.AddItem("OS", Environment.OSVersion.ToString());
            mcInfo.AddItem("User", Environment.UserName);
            _run.MCInfoList.Add(mcInfo);
        }

        public void SetApplicationVersion(GenericEntity genericEntity)
        {
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            _run.Version = program.GetName().Version.ToString();
        }

        public void SaveTestCaseReport(ITestCase tc)
        {
            if (tc == null)
            {
                return;
            }
            string name = tc.LoopCounter > 1 ? string.Format("{0}_Iteration{1}", tc.Name, tc.LoopIteration) : tc.Name;
            ReportTestCaseTitle title = new ReportTestCaseTitle
            {
                ID = tc.ID,
                Name = tc.Name,
                Description = tc.Description,
                Result = tc.IsPass,
                RetriedOrContinued = tc.isWarning,
                IterationNumber = tc.LoopIteration,
                Loops = tc.LoopCounter,
                Status = ReportStatus(tc, "NotRunning", "Done"),
                Link = Uri.EscapeDataString(name) + ".xml"
            };
            int index = _run.TestCases.FindIndex(t => t.Link == title.Link);
            if (index < 0)
            {
                _run.TestCases.Add(title);
            }
            else
            {
                _run.TestCases[index] = title;
            }

            ReportTestCase testCase = new ReportTestCase
            {
                Name = tc.Name,
                Package = tc.PackageName,
                IterationNumber = tc.LoopIteration.ToString(),
                Steps = tc.TestBlocks.Select(CreateStep).ToList()
            };
            XmlUtils.Serialize(testCase, Path.Combine(ReportDirectory, title.Link));
        }

        private static ReportTestStep CreateStep(ILogicTestBlock tb)
        {
            UtilsInterfaces.ILoggerRecord[] records = (tb.Logger as IResultReader)?.RecordsCopy ?? new UtilsInterfaces.ILoggerRecord[0];
            return new ReportTestStep
            {
                ID = tb.ID,
                Name = tb.Name,
                Description = tb.Description,
                TimeStamp = DateTime.Now,
                Result = tb.IsPass,
                RetriedOrContinued = tb.isWarning,
                SubTestName = tb.SubTestName,
                Status = ReportStatus(tb, "NotRun", "Done"),
                isMandatory = tb.isMandatory,
                ActionsLog = records.Select(r => new ReportActionsLogEntry
                {
                    TimeStamp = string.Format("Started: {0} Finished: {1}", r.ActionTimeStamp, r.ResultTimeStamp),
                    Action = r.Action,
                    Result = r.Result
                }).ToList()
            };
        }

        /// <summary>
        /// The status names the HTML and spreadsheet reports read, from the runner's status: an
        /// item that never ran (Stop, the status before a run) is not run, an ended item (its
        /// outcome in IsPass) is Done.
        /// </summary>
        private static string ReportStatus(ITestItem item, string notRun, string done)
        {
            switch (item.CurrentStatus)
            {
                case Status.Aborted:
                case Status.ABORT:
                case Status.ABORTING:
                case Status.Stopped:
                    return "Aborted";
                case Status.Skipped:
                case Status.SKIPPED:
                case Status.CONDITION:
                case Status.ConditionSkip:
                    return "ConditionSkip";
                case Status.FullyManual:
                case Status.NOTRUN_FULLYMANUAL:
                    return "FullyManual";
                case Status.Stop:
                case Status.NotRun:
                case Status.NotRunning:
                case Status.NOTRUN_FAILURE:
                case Status.NOTRUN_DISABLED:
                case Status.Unknown:
                case Status.Ready:
                    return item.RunTest ? notRun : "Deselected";
                default:
                    return done;
            }
        }

        public void SaveMainReport()
        {
            XmlUtils.Serialize(_run, Path.Combine(ReportDirectory, AppConfig.ResultsLogsBaseFileName));
        }

        public void SaveTestStepReport(ILogicTestBlock tb)
        {
            SaveTestCaseReport(tb?.Parent);
        }

        public void GenerateExcelReport()
        {
            new ExcelReport { XMLReportDirectory = ReportDirectory }.GenerateExcelReport(PackagesResultOutputPath, DirectoryName, _run);
        }

        public void GenerateHTMLReport(string xmlLogPath, string htmlLogsPath)
        {
            new HTMLReport().GenerateHTMLReport(xmlLogPath, htmlLogsPath);
        }

        public void CloseReport()
        {
            SaveMainReport();
        }
    }
}
