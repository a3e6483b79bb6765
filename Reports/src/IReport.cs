using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Reports.Structs;
using System;

namespace Reports
{
    /// <summary>
    /// Dirvien for TDK general-purpose report classes
    /// </summary>
    public interface IReport
    {
        /// <summary>
        /// Report's directory name
        /// </summary>
        string DirectoryName { get; }

        /// <summary>
        /// Report's directory Path
        /// </summary>
        string ReportDirectory { get; }

        /// <summary>
        /// Package Result Output Path
        /// </summary>
        string PackagesResultOutputPath { get; set; }

        /// <summary>
        /// Passing the general report data to the report class
        /// </summary>
        /// <param name="generalInfoSection">Report's general information section</param>
        void AddGeneralReportInformation(ReportGeneralInfo generalInfoSection);

        /// <summary>
        /// Passing the parameters report data to the report class
        /// </summary>
        /// <param name="parametersInfoSection">Report's parameters information section</param>
        void AddParametersReportInformation(ReportParametersInfo parametersInfoSection);

        /// <summary>
        /// Sets SysScope report
        /// </summary>
        void SetSysScopeInformation(string sysScopeLogFile, bool isError = false);

        /// <summary>
        /// Update TestPlan Entity
        /// </summary>
        /// <param name="entity"></param>
        void SetPackageParametersInfo(GenericEntity entity);

        /// <summary>
        /// Set Device Motor Controller info in report
        /// </summary>
        void SetMCInfo();

        /// <summary>
        /// Passing the the Application Version to the report
        /// </summary>
        /// <param name="genericEntity">Application version</param>
        void SetApplicationVersion(GenericEntity genericEntity);

        /// <summary>
        /// Saves test-case's specific report
        /// </summary>
        /// <param name="tc"></param>
        void SaveTestCaseReport(ITestCase tc);

        /// <summary>
        /// Saves the main report
        /// </summary>
        void SaveMainReport();

        /// <summary>
        /// Saves the test-case's specific report
        /// </summary>
        /// <param name="tb">the logic test block associated with the test step</param>
        void SaveTestStepReport(ILogicTestBlock tb);

        /// <summary>
        /// This function generates the Excel from the QLog file.
        /// </summary>
        void GenerateExcelReport();

        /// <summary>
        /// This function generates the HTML Log based on qloghtml.xslt xslt file.
        /// </summary>
        void GenerateHTMLReport(string xmlLogPath, string htmlLogsPath);

        /// <summary>
        /// closs report
        /// </summary>
        void CloseReport();
    }
}
