using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Reports.Structs
{
    /// <summary>
    /// Object the holds all the test-step level data for the XML test-case report
    /// </summary>
    public struct ReportTestStep
    {
        /// <summary>
        /// Test-step's ID
        /// </summary>
        [XmlElement(ElementName = "ID", IsNullable = false)]
        public int ID { get; set; }

        /// <summary>
        /// Test-step's name
        /// </summary>
        [XmlElement(ElementName = "Name", IsNullable = false)]
        public string Name { get; set; }

        /// <summary>
        /// Test-step's description
        /// </summary>
        [XmlElement(ElementName = "Description", IsNullable = true)]
        public string Description { get; set; }

        /// <summary>
        /// Test-step's timestamp
        /// </summary>
        [XmlElement(ElementName = "TimeStamp")]
        public DateTime TimeStamp { get; set; }


        /// <summary>
        /// Test-step's result(pass/fail)
        /// </summary>
        [XmlElement(ElementName = "Result")]
        public bool Result { get; set; }

        /// <summary>
        /// Was this test-step replaced by a retry or continued after an exception occured
        /// </summary>
        [XmlElement(ElementName = "RetriedOrContinued")]
        public bool RetriedOrContinued { get; set; }

        /// <summary>
        /// Test-step loops(number of times it was executed)
        /// </summary>
        [XmlElement(ElementName = "Loops")]
        public uint Loops { get; set; }

        /// <summary>
        /// Is this a setup test step?
        /// </summary>
        [XmlElement(ElementName = "SetupTest")]
        public bool SetupTest { get; set; }

        /// <summary>
        /// With which Sub-Test was this block associated
        /// </summary>
        [XmlElement(ElementName = "SubTestName")]
        public string SubTestName { get; set; }

        /// <summary>
        /// Status text for the step, written as an element named Status. It is a free string kept
        /// beside the Result flag and is not tied to it by this type. A null value leaves the
        /// element out. Because this is a struct, copies of a step share the ActionsLog list below,
        /// so adding an entry through one copy shows in all of them.
        /// </summary>
        [XmlElement(ElementName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// A list of all actions executed during this step with their associated data
        /// </summary>
        [XmlArray(ElementName = "ActionList")]
        [XmlArrayItem(ElementName = "Entry")]
        public List<ReportActionsLogEntry> ActionsLog { get; set; }

        /// <summary>
        /// Report tags isMandatory markers
        /// </summary>
        [XmlElement(ElementName = "isMandatory")]
        public bool isMandatory { get; set; }
    }
}
