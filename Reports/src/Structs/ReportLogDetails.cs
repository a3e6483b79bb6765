/*
 * XML shapes for per-step log detail: key/value pairs stored as the attributes key and fieldValue,
 * and action-log entries whose timestamp, action and result are child elements.
 */
using System.Xml.Serialization;

namespace Reports.Structs
{
    public struct ReportInOutResults
    {
        [XmlAttribute(AttributeName = "key")]
        public string Key { get; set; }

        [XmlAttribute(AttributeName = "fieldValue")]
        public string Value { get; set; }
    }

    public struct ReportActionsLogEntry
    {
        [XmlElement(ElementName = "TimeStamp", IsNullable = false)]
        public string TimeStamp { get; set; }

        [XmlElement(ElementName = "Action")]
        public string Action { get; set; }

        [XmlElement(ElementName = "Result")]
        public string Result { get; set; }
    }
}
