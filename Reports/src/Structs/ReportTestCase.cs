using System.Collections.Generic;
using System.Xml.Serialization;

namespace Reports.Structs
{
    /// <summary>
    /// Object the holds all the test-case level data for the XML test-case report
    /// </summary>
    [XmlRoot(ElementName = "TestCase", IsNullable = false)]
    public struct ReportTestCase
    {
        /// <summary>
        /// Report's Name
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// Test-case's name
        /// </summary>
        [XmlElement(ElementName = "Name", IsNullable = false)]
        public string Name { get; set; }

        /// <summary>
        /// Test-case's package
        /// </summary>
        [XmlElement(ElementName = "Package")]
        public string Package { get; set; }

        /// <summary>
        /// Test-case's compliancy guide path
        /// </summary>
        [XmlElement(ElementName = "CompliancyGuidePath")]
        public string CompliancyGuidePath { get; set; }

        /// <summary>
        /// Test-case's troubleshooter dir path
        /// </summary>
        [XmlElement(ElementName = "TroubleshooterDirPath")]
        public string TroubleshooterDirPath { get; set; }

        /// <summary>
        /// Iteration number, written as an element named IterationNumber. Kept as a string here,
        /// while the title struct holds it as a uint, so the two do not share a type. The
        /// serializer writes the text as given, with no number check.
        /// </summary>
        [XmlElement(ElementName = "IterationNumber")]
        public string IterationNumber { get; set; }

        /// <summary>
        /// A list of all steps in the Test-case
        /// </summary>
        [XmlArray(ElementName = "TestBlockList")]
        [XmlArrayItem(ElementName = "TestBlock")]
        public List<ReportTestStep> Steps { get; set; }
    }
}
