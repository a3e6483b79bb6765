/*
 * XML-serialization shapes for the run-level results log. The root RunReport holds the start
 * timestamp, the general, parameter and MC info lists, versions, the package and the test-case
 * summary list that the HTML report reads.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Reports.Structs
{
    /// <summary>
    /// XmlRoot must match the log's root element name, so changing ElementName stops existing logs
    /// from deserializing.
    /// </summary>
    [XmlRoot(ElementName = "RunReport", IsNullable = false)]
    public struct ReportRun
    {
        [XmlElement(ElementName = "StartTimeStamp")]
        public string StartTimeStamp { get; set; }

        [XmlArray(ElementName = "GeneralInfoList", IsNullable = false)]
        [XmlArrayItem(ElementName = "GeneralInfo", IsNullable = false)]
        public List<ReportGeneralInfo> GeneralInfoList { get; set; }

        [XmlArray(ElementName = "ParametersInfoList", IsNullable = false)]
        [XmlArrayItem(ElementName = "ParametersInfo", IsNullable = false)]
        public List<ReportParametersInfo> ParametersInfoList { get; set; }

        [XmlArray(ElementName = "MCInfoList", IsNullable = false)]
        [XmlArrayItem(ElementName = "MCInfo", IsNullable = false)]
        public List<ReportMCInfo> MCInfoList { get; set; }

        [XmlElement(ElementName = "SystemScopeLogFile")]
        public string SystemScopeLogFile { get; set; }

        [XmlElement(ElementName = "Version")]
        public string Version { get; set; }

        [XmlElement(ElementName = "LocalAgentVersion")]
        public string LocalAgentVersion { get; set; }

        [XmlElement(ElementName = "Package")]
        public string Package { get; set; }

        [XmlArray(ElementName = "PackageParametersList")]
        [XmlArrayItem(ElementName = "PackageParameter", IsNullable = false)]
        public List<ReportPackageParameters> PackageParams { get; set; }

        /// <summary>
        /// Each TestCase entry is a summary whose Link names a per-test log file, resolved against
        /// the run log's directory.
        /// </summary>
        [XmlArray(ElementName = "TestCaseList", IsNullable = false)]
        [XmlArrayItem(ElementName = "TestCase", IsNullable = false)]
        public List<ReportTestCaseTitle> TestCases { get; set; }

    }

    /// <summary>
    /// One name/value pair, serialized as a PackageParameter element under PackageParametersList.
    /// </summary>
    public struct ReportPackageParameters
    {
        [XmlElement(ElementName = "Name", IsNullable = false)]
        public string Name { get; set; }

        [XmlElement(ElementName = "Value", IsNullable = false)]
        public string Value { get; set; }
    }
}
