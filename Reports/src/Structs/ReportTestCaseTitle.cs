using System;
using System.Xml.Serialization;

namespace Reports.Structs
{
    /// <summary>
    /// Object the holds all the test-case level data for the XML test-case report
    /// </summary>
    public struct ReportTestCaseTitle
    {
        /// <summary>
        /// Test-case's ID
        /// </summary>
        [XmlElement(ElementName = "ID", IsNullable = false)]
        public int ID { get; set; }

        /// <summary>
        /// Test-case's name
        /// </summary>
        [XmlElement(ElementName = "Name", IsNullable = false)]
        public string Name { get; set; }

        /// <summary>
        /// Test-case's description
        /// </summary>
        [XmlElement(ElementName = "Description", IsNullable = true)]
        public string Description { get; set; }

        /// <summary>
        /// Test-case's result(pass/fail)
        /// </summary>
        [XmlElement(ElementName = "Result")]
        public bool Result { get; set; }

        /// <summary>
        /// Was this test-case replaced by a retry or continued after an exception occured
        /// </summary>
        [XmlElement(ElementName = "RetriedOrContinued")]
        public bool RetriedOrContinued { get; set; }

        /// <summary>
        /// Iteration number, written as an element named IterationNumber. An unsigned value, so it
        /// cannot go negative. Left unset, it defaults to zero and is written as zero, because a
        /// struct member always has a value.
        /// </summary>
        [XmlElement(ElementName = "IterationNumber")]
        public uint IterationNumber { get; set; }

        /// <summary>
        /// Test-case loops(number of times it was executed)
        /// </summary>
        [XmlElement(ElementName = "Loops")]
        public uint Loops { get; set; }

        /// <summary>
        /// Status text, written as an element named Status. It sits alongside the Result flag and
        /// is a free string, so nothing in this type forces it to agree with Result. A null value
        /// leaves the element out.
        /// </summary>
        [XmlElement(ElementName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Link text, written as an element named Link. Like Status, a null value is left out of
        /// the XML rather than written empty.
        /// </summary>
        [XmlElement(ElementName = "Link")]
        public string Link { get; set; }
    }
}
